/*
 * Reads invoice rows (Strinvce) from the injected localdbContext. It can filter them by customer
 * code, sort them by a column named by the caller, and page them with ToPageList. GetListEnvelope
 * and GetList both build their query through GetQueryCriterion, so they share one filter and sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using System.Linq.Expressions;
using DAOTeir.ListHelpers;
using DAOTeir.ListEnvelopes;

namespace DAOTeir.Repository
{
    public class StrInvceRepository
    {
        private localdbContext _ctx;
        public StrInvceRepository(localdbContext ctx)
        {
            this._ctx = ctx;
        }

        public StrinvceListEnvelope GetListEnvelope(StrInvceListHelper listHelper)
        {
            var publicclass = GetQueryCriterion(listHelper);
            // The count runs on the filtered query before paging, so it gives the total number of
            // matches, not the size of one page.
            var count = publicclass.Count();
            List<Strinvce> src = publicclass.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new StrinvceListEnvelope(count, src);
        }

        public List<Strinvce> GetList(StrInvceListHelper listHelper, string custcode)
        {
            return GetQueryCriterion(listHelper).ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        public List<Strinvce> GetInvoiceListByCustomerCodes(string custCodes)
        {
            // The input is split on the three-character separator quote-comma-quote, so A','B
            // yields A and B. A null input becomes an empty string, which yields a single empty
            // code.
            string[] codes = (custCodes ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
            return _ctx.Strinvces.Where(x => codes.Contains(x.CustCode)).ToList();
        }

        private IQueryable<Strinvce> GetQueryCriterion(StrInvceListHelper listHelper)
        {
            IQueryable<Strinvce> source = _ctx.Strinvces;
            var predicate = PredicateBuilder.True<Strinvce>();
            if (listHelper.custCode != null)
            {
                source = source.Where(x => x.CustCode == listHelper.custCode);
            }
       

            // The sort falls back to InvNo when no column is named, and the bool flag picks
            // descending order.
            return source.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "InvNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);
        }
        
        public Strinvce? Get(int DocNo)
        {
            return null;
        }

        public void Create(Strinvce strinvce)
        {

        }

        public void Update(Strinvce strinvce)
        {

        }

    }
}
