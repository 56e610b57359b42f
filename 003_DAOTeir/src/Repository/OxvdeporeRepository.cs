/*
 * Serves depot rows in three ways: a filtered, ordered, paged list with a total count; a lookup by
 * depot code; and an unpaged dropdown list loaded with raw SQL. The paged list goes through
 * GetQueryCriterion and counts matches before paging. The dropdown list loads every depot that has
 * a code and counts the loaded rows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using Microsoft.EntityFrameworkCore;

namespace DAOTeir.Repository
{
    public class OxvdeporeRepository
    {
        private localdbContext _ctx;

        public OxvdeporeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public OxvdeporeListEnvelope GetListEnvelope(OxvdeporeListHelper listHelper)
        {
            IQueryable<Oxvdepor> queryableOxvdeporeList = GetQueryCriterion(listHelper);
            int totalRecords = queryableOxvdeporeList.Count();
            var oxvdeporeList = queryableOxvdeporeList
                .ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new OxvdeporeListEnvelope(totalRecords, oxvdeporeList);
        }

        private IQueryable<Oxvdepor> GetQueryCriterion(OxvdeporeListHelper listHelper)
        {
            IQueryable<Oxvdepor> oxvdeporeListFilter = _ctx.Oxvdepors;
            var predicate = PredicateBuilder.True<Oxvdepor>();
            if (!string.IsNullOrEmpty(listHelper.Description))
            {
                predicate = predicate.And(p => p.Description.Equals(listHelper.Description));
            }
            // Depot code matches as a substring, so "SY" also returns "SYD1", while Description
            // above must match exactly.
            if (!string.IsNullOrEmpty(listHelper.DepotCode))
            {
                predicate = predicate.And(p => p.DepotCode.Contains(listHelper.DepotCode));
            }

            oxvdeporeListFilter = oxvdeporeListFilter.Where(predicate);
            // Sorts by DepotCode by default.
            oxvdeporeListFilter = oxvdeporeListFilter.OrderBy(String.IsNullOrEmpty(listHelper.orderByParam) ? "DepotCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            return oxvdeporeListFilter;
        }

        /// <summary>
        /// Exact code match; returns null when the depot does not exist.
        /// </summary>
        public Oxvdepor GetDepot(string depot)
        {
            return _ctx.Oxvdepors.Where(x => x.DepotCode.Equals(depot)).FirstOrDefault();
        }

        public OxvdeporeListEnvelope GetDropdownList()
        {
            string sql = string.Format("SELECT depot_code, description, department, gl_code, street, suburb_code, " +
            "state,postcode,country,email,contact_name,contact_phone FROM oxvdepor " +
            "WHERE depot_code IS NOT NULL");

            // FromSqlRaw maps the selected columns onto Oxvdepor entities, so this column list has
            // to cover what the entity maps. The count is taken from the loaded list because the
            // whole result comes back unpaged.
            List<Oxvdepor> oxvdeporeList = _ctx.Oxvdepors.FromSqlRaw(sql).ToList();
            return new OxvdeporeListEnvelope(oxvdeporeList.Count, oxvdeporeList);
        }

    }
}
