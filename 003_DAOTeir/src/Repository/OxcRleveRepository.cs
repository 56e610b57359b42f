/*
 * Serves Oxcrleve rows: paged, filtered lists, plus single-row reads and writes by risk code. Both
 * list methods build their query through GetQueryCriterion, which ANDs the list helper's criteria
 * and sorts by the requested column or riskCode. GetListEnvelope pairs one page with the total
 * count of all matches. Create and Update save each change immediately.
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
    public class OxcRleveRepository
    {
        private localdbContext _ctx;
        public OxcRleveRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public OxcrleveListEnvelope GetListEnvelope(OxcRleveListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            // Taken before paging so it counts every matching row; paging then runs its own query.
            var totalRecords = query.Count();

            var data = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new OxcrleveListEnvelope(totalRecords, data);
        }

        public List<Oxcrleve> GetList(OxcRleveListHelper listHelper)
        {
            return GetQueryCriterion(listHelper)
                        .ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Oxcrleve> GetQueryCriterion(OxcRleveListHelper listHelper)
        {
            IQueryable<Oxcrleve> predicate = _ctx.Oxcrleves;
            // Starts from PredicateBuilder.True, so with no criteria set every row passes and each
            // supplied criterion narrows the set.
            var p = PredicateBuilder.True<Oxcrleve>();

            // RiskCode, GlCode and DeptCode are skipped when null or empty, so an empty string
            // adds no filter for them.
            if (!String.IsNullOrEmpty(listHelper.RiskCode))
            {
                p = p.And(p => p.RiskCode.Equals(listHelper.RiskCode));
            }

            if (!String.IsNullOrEmpty(listHelper.GlCode))
            {
                p = p.And(p => p.GlCode.Equals(listHelper.GlCode));
            }
            if (!String.IsNullOrEmpty(listHelper.DeptCode))
            {
                p = p.And(p => p.DeptCode.Equals(listHelper.DeptCode));
            }

            // Description and Comments are skipped only when null. An empty string here still
            // filters, keeping just the rows whose value equals it.
            if (listHelper.Description != null)
            {
                p = p.And(p => p.Description == listHelper.Description);
            }

            if (listHelper.Comments != null)
            {
                p = p.And(p => p.Comments == listHelper.Comments);
            }
            predicate = predicate.Where(p);
            predicate = predicate.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "riskCode" : listHelper.orderByParam,
                                          listHelper.isSortOrderDescending,
                                          false);
            return predicate;
        }

        public Oxcrleve Get(string riskCode)
        {
            // Returns the first row with that risk code, or null when none matches.
            return _ctx.Oxcrleves.Where(x => x.RiskCode == riskCode).FirstOrDefault();
        }

        public void Create(Oxcrleve oxcrleve)
        {
            _ctx.Oxcrleves.Add(oxcrleve);
            _ctx.SaveChanges();
        }

        public void Update(Oxcrleve oxcrleve)
        {
            _ctx.Oxcrleves.Update(oxcrleve);
            _ctx.SaveChanges();
        }
    }
}
