/*
 * Provides list and single-row access to Oxrflmcrs rows, keyed by FlCode. Both list methods share
 * GetQueryCriterion, which filters on FlCode when one is given and sorts by FlCode unless another
 * property name is passed. GetListEnvelope adds a count of all matches, taken before paging.
 * Create and Update save each change straight away.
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
    public class OxrflmcrRepository
    {
        private localdbContext _ctx;

        public OxrflmcrRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// The count is taken on the same filtered query before paging, so it reflects all matches
        /// rather than the page size.
        /// </summary>
        public OxrflmcrListEnvelope GetListEnvelope(OxrFlmcrListHelper listHelper)
        {
            IQueryable<Oxrflmcr> queryableOxrflmcrList = GetQueryCriterion(listHelper);
            int totalRecords = queryableOxrflmcrList.Count();
            var oxrflmcrList = queryableOxrflmcrList
                .ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new OxrflmcrListEnvelope(totalRecords, oxrflmcrList);
        }

        public List<Oxrflmcr> GetList(OxrFlmcrListHelper listHelper)
        {
            IQueryable<Oxrflmcr> queryableOxrflmcrList = GetQueryCriterion(listHelper);
            return queryableOxrflmcrList.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Oxrflmcr> GetQueryCriterion(OxrFlmcrListHelper listHelper)
        {
            IQueryable<Oxrflmcr> oxrflmcrListFilter = _ctx.Oxrflmcrs;
            var predicate = PredicateBuilder.True<Oxrflmcr>();
            // A null or empty FlCode leaves the list unfiltered; otherwise only that exact code
            // matches.
            if (!string.IsNullOrEmpty(listHelper.FlCode))
            {
                predicate = predicate.And(p => p.FlCode.Equals(listHelper.FlCode));
            }

            oxrflmcrListFilter = oxrflmcrListFilter.Where(predicate);

            oxrflmcrListFilter = oxrflmcrListFilter.OrderBy(String.IsNullOrEmpty(listHelper.orderByParam) ? "FlCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);

            return oxrflmcrListFilter;
        }

        /// <summary>
        /// Returns null when no row carries this FlCode.
        /// </summary>
        public Oxrflmcr Get(String FlCode)
        {
            return _ctx.Oxrflmcrs.FirstOrDefault(x => x.FlCode == FlCode);
        }

        public void Create(Oxrflmcr oxrflmcr)
        {
            _ctx.Oxrflmcrs.Add(oxrflmcr);
            _ctx.SaveChanges();
        }

        public void Update(Oxrflmcr oxrflmcr)
        {
            // Saves immediately, so the caller does not need a separate save step.
            _ctx.Oxrflmcrs.Update(oxrflmcr);
            _ctx.SaveChanges();

        }
    }
}
