/*
 * Lists and maintains Oxrflpces rows. GetQueryCriterion builds one query from the helper's fields,
 * mixing exact and substring matches, and orders it. GetList pages that query, and GetListEnvelope
 * also counts all matches first. Get finds a row by customer code, and Create and Update save at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;

namespace DAOTeir.Repository
{
    public class OxrflpceRepository
    {
        private localdbContext _ctx;

        public OxrflpceRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        public OxrflpceListEnvelope GetListEnvelope(oxrFlpceListHelper listHelper)
        {
            IQueryable<Oxrflpce> queryableOxrflpceList = GetQueryCriterion(listHelper);
            int totalRecords = queryableOxrflpceList.Count();
            var oxrflpceList = queryableOxrflpceList
                .ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new OxrflpceListEnvelope(totalRecords, oxrflpceList);
        }

        public List<Oxrflpce> GetList(oxrFlpceListHelper listHelper)
        {
            IQueryable<Oxrflpce> queryableOxrflpceList = GetQueryCriterion(listHelper);
            return queryableOxrflpceList.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Oxrflpce> GetQueryCriterion(oxrFlpceListHelper listHelper)
        {
            IQueryable<Oxrflpce> oxrflpceListFilter = _ctx.Oxrflpces;
            var predicate = PredicateBuilder.True<Oxrflpce>();
            // Customer code must match exactly. FlCode below matches any row whose code contains
            // the given text, so "A1" also matches "XA12".
            if (!string.IsNullOrEmpty(listHelper.CustCode))
            {
                predicate = predicate.And(p => p.CustCode.Equals(listHelper.CustCode));
            }
            if (!string.IsNullOrEmpty(listHelper.FlCode))
            {
                predicate = predicate.And(p => p.FlCode.Contains(listHelper.FlCode));
            }
            // The percentage filter applies whenever it is non-null, so 0 selects rows with a zero
            // percentage.
            if (listHelper.FlPct != null)
            {
                predicate = predicate.And(p => p.FlPct == listHelper.FlPct);
            }
            // This is a substring match, like FlCode, and an empty string is treated as no filter.
            if (!string.IsNullOrEmpty(listHelper.UseFuelLevy))
            {
                predicate = predicate.And(p => p.UseFuelLevy.Contains(listHelper.UseFuelLevy));
            }
            oxrflpceListFilter = oxrflpceListFilter.Where(predicate);
            // Sorts by DocNo unless orderByParam names another property.
            oxrflpceListFilter = oxrflpceListFilter.OrderBy(String.IsNullOrEmpty(listHelper.orderByParam) ? "DocNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);

            return oxrflpceListFilter;
        }

        /// <summary>
        /// Returns the first row for the customer code, or null. No ordering is applied, so when a
        /// customer has several rows, which one comes back is not fixed.
        /// </summary>
        public Oxrflpce Get(string CustCode)
        {
            return _ctx.Oxrflpces.FirstOrDefault(x => x.CustCode == CustCode);
        }

        public void Create(Oxrflpce oxrflpce)
        {
            _ctx.Oxrflpces.Add(oxrflpce);
            _ctx.SaveChanges();
        }

        public void Update(Oxrflpce oxrflpce)
        {
            _ctx.Oxrflpces.Update(oxrflpce);
            _ctx.SaveChanges();

        }
    }
}
