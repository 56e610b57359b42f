/*
 * Queries and saves Igtllocar location rows. GetQueryCriterion turns the filters set on a list
 * helper into one combined predicate and a sort, and the list methods page that query. The
 * dropdown list instead runs raw SQL and keeps one row per state. Create and Update save through
 * the context at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using DAOTeir.ListHelpers;
using DAOTeir.ListEnvelopes;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;


namespace DAOTeir.Repository
{
  public class IgtllocarRepository
    {
        private localdbContext _ctx = null;

        public IgtllocarRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// The filtered rows are counted before paging, so the envelope holds the total of all
        /// matches next to just the requested page.
        /// </summary>
        public IgtllocarListEnvelope GetListEnvelope(IgtllocarListHelper listHelper)
        {
            var criteria = GetQueryCriterion(listHelper);
            var total = criteria.Count();
            var items = criteria.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new IgtllocarListEnvelope(total, items);
        }

        /// <summary>
        /// Returns the same query and page as GetListEnvelope, without running the count.
        /// </summary>
        public List<Igtllocar> GetList(IgtllocarListHelper listHelper)
        {
            var criteria = GetQueryCriterion(listHelper);
            return criteria.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        public IgtllocarListEnvelope GetDropdownList()
        {
            // Only rows that have a state are read.
            string q = String.Format("SELECT state, id, suburb, postcode, country, loc_code, depot FROM igtllocar WHERE state IS NOT NULL");
            var items = _ctx.Igtllocars.FromSqlRaw(q).ToList();
            // Duplicates are removed in memory after the query, keeping the first row read for
            // each state, so rows with states A, A and B give two items and a count of 2.
            items = items.DistinctBy(m => m.State).ToList();
            var result = new IgtllocarListEnvelope(items.Count, items);
            return result;
        }
        private IQueryable<Igtllocar> GetQueryCriterion(IgtllocarListHelper listHelper)
        {
            IQueryable<Igtllocar> items = _ctx.Igtllocars;
            // The predicate starts as always-true and each supplied filter is ANDed on, so a
            // helper with no filters set matches every row. Suburb, Postcode, State and Country
            // match substrings, while Id, LocCode and Depot must match exactly.
            Expression<Func<Igtllocar, bool>> whereClause = PredicateBuilder.True<Igtllocar>();
            if (listHelper.Id != null)
            {
                whereClause = whereClause.And(p => p.Id == listHelper.Id);

            }
            if (!string.IsNullOrEmpty(listHelper.Suburb))
            {
                whereClause = whereClause.And(p => p.Suburb.Contains(listHelper.Suburb));
            }
            if (!string.IsNullOrEmpty(listHelper.Postcode))
            {
                whereClause = whereClause.And(p => p.Postcode.Contains(listHelper.Postcode));
            }
            if (!string.IsNullOrEmpty(listHelper.State))
            {
                whereClause = whereClause.And(p => p.State.Contains(listHelper.State));
            }
            if (!string.IsNullOrEmpty(listHelper.Country))
            {
                whereClause = whereClause.And(p => p.Country.Contains(listHelper.Country));
            }
            if (listHelper.LocCode != null)
            {
                whereClause = whereClause.And(p => p.LocCode == listHelper.LocCode);

            }
            if (listHelper.Depot != null)
            {
                whereClause = whereClause.And(p => p.Depot == listHelper.Depot);

            }

            items = items.Where(whereClause);
            // Sorts by the column named in orderByParam, or by Id when it is empty, and descending
            // when isSortOrderDescending is set.
            items = items.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "Id" : listHelper.orderByParam, listHelper.isSortOrderDescending, false);

            return items;
        }

        public Igtllocar Get(int Id)
        {
            return _ctx.Igtllocars.Where(x => x.Id == Id).FirstOrDefault();
        }

        public void Create(Igtllocar igtllocar)
        {
            _ctx.Igtllocars.Add(igtllocar);
            _ctx.SaveChanges();
        }
        public void Update(Igtllocar igtllocar)
        {
            _ctx.Igtllocars.Update(igtllocar);
            _ctx.SaveChanges();
        }
    }
}
