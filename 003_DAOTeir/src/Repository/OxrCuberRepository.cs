/*
 * Serves filtered, ordered, paged lists of cube rows, plus single-row access by customer code.
 * GetQueryCriterion builds the query from the list helper. GetListEnvelope counts it before
 * paging, while GetList returns only the page. Create and Update write through the same context
 * and save at once.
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
    public class OxrcuberRepository
    {
        private localdbContext _ctx;

        public OxrcuberRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        /// <summary>
        /// totalRecords counts every matching row before ToPageList cuts the page, so a caller can
        /// work out how many pages there are.
        /// </summary>
        public OxrcuberListEnvelope GetListEnvelope(OxrCuberListHelper listHelper)
        {
            IQueryable<Oxrcuber> queryableOxrcuberList = GetQueryCriterion(listHelper);
            int totalRecords = queryableOxrcuberList.Count();
            var oxrcuberList = queryableOxrcuberList
                .ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new OxrcuberListEnvelope(totalRecords, oxrcuberList);
        }


        public List<Oxrcuber> GetList(OxrCuberListHelper listHelper)
        {
            IQueryable<Oxrcuber> queryableOxrcuberList = GetQueryCriterion(listHelper);
            return queryableOxrcuberList.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Oxrcuber> GetQueryCriterion(OxrCuberListHelper listHelper)
        {
            IQueryable<Oxrcuber> oxrcuberListFilter = _ctx.Oxrcubers;
            var predicate = PredicateBuilder.True<Oxrcuber>();
            // Customer code filters only when non-empty and must then match exactly. Cube filters
            // whenever it is non-null, zero included.
            if (!string.IsNullOrEmpty(listHelper.CustCode))
            {
                predicate = predicate.And(p => p.CustCode.Equals(listHelper.CustCode));
            }
            if (listHelper.Cube != null)
            {
                predicate = predicate.And(p => p.Cube == listHelper.Cube);
            }

            oxrcuberListFilter = oxrcuberListFilter.Where(predicate);

            // Sorts by DocNo by default; orderByParam can name any other property.
            oxrcuberListFilter = oxrcuberListFilter.OrderBy(String.IsNullOrEmpty(listHelper.orderByParam) ? "DocNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);

            return oxrcuberListFilter;
        }

        /// <summary>
        /// Returns the first row for this customer code, or null when there is none.
        /// </summary>
        public Oxrcuber Get(string CustCode)
        {
            return _ctx.Oxrcubers.FirstOrDefault(x => x.CustCode == CustCode);

        }

        public void Create(Oxrcuber oxrcuber)
        {
            _ctx.Oxrcubers.Add(oxrcuber);
            _ctx.SaveChanges();
        }

        public void Update(Oxrcuber oxrcuber)
        {
            _ctx.Oxrcubers.Update(oxrcuber);
            _ctx.SaveChanges();

        }
    }
}
