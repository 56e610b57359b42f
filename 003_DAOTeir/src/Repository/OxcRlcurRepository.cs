/*
 * Serves Oxcrlcur rows: paged, filtered lists, plus single-row reads and writes. GetListEnvelope
 * and GetList both build their query through GetQueryCriterion, which combines the list helper's
 * criteria with AND and then sorts. The envelope also carries the total count taken before paging.
 * Create and Update save each change at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class OxcRlcurRepository
    {
        private localdbContext _ctx;
        public OxcRlcurRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public OxcrlcurListEnvelope GetListEnvelope(OxcRlcurListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            // Counted before paging so the total covers every matching row, not one page; the
            // count and the page read run as two separate queries.
            var totalRecords = query.Count();

            var data = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new OxcrlcurListEnvelope(totalRecords, data);
        }

        public List<Oxcrlcur> GetList(OxcRlcurListHelper listHelper)
        {
            return GetQueryCriterion(listHelper)
                        .ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Oxcrlcur> GetQueryCriterion(OxcRlcurListHelper listHelper)
        {
            IQueryable<Oxcrlcur> predicate = _ctx.Oxcrlcurs;
            // Begins from PredicateBuilder.True and ANDs one test per supplied criterion, so
            // criteria left empty add no condition. For example, CustCode "C1" with the other
            // strings empty and RiskCode2 null filters on CustCode alone.
            var p = PredicateBuilder.True<Oxcrlcur>();

            if (!String.IsNullOrEmpty(listHelper.CustCode))
            {
                p = p.And(p => p.CustCode.Equals(listHelper.CustCode));
            }

            if (!String.IsNullOrEmpty(listHelper.RiskCode))
            {
                p = p.And(p => p.RiskCode.Equals(listHelper.RiskCode));
            }

            if (!String.IsNullOrEmpty(listHelper.UseRiskLevy))
            {
                p = p.And(p => p.UseRiskLevy.Equals(listHelper.UseRiskLevy));
            }

            // RiskCode2 is tested only against null, so any non-null value adds a filter.
            if (listHelper.RiskCode2 != null)
            {
                p = p.And(p => p.RiskCode2 == listHelper.RiskCode2);
            }

            predicate = predicate.Where(p);
            predicate = predicate.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "DocNo" : listHelper.orderByParam,
                                          listHelper.isSortOrderDescending,
                                          false);
            return predicate;
        }

        public Oxcrlcur Get(string CustCode)
        {
            // Returns the first row with that CustCode, or null when none matches; no ordering
            // decides which row comes back when several match.
            return _ctx.Oxcrlcurs.Where(x => x.CustCode == CustCode).FirstOrDefault();
        }

        public void Create(Oxcrlcur oxcrlcur)
        {
            _ctx.Oxcrlcurs.Add(oxcrlcur);
            _ctx.SaveChanges();
        }

        public void Update(Oxcrlcur oxcrlcur)
        {
            _ctx.Oxcrlcurs.Update(oxcrlcur);
            _ctx.SaveChanges();
        }
    }
}
