/*
 * Reads and writes Stxmtaxr rows through the injected localdbContext. GetListEnvelope and GetList
 * share GetQueryCriterion, which filters only on MtaxCode and sorts. The envelope also counts
 * every match before the helper's pageNumber and pageSize are applied. Get finds a row by
 * MtaxCode, and Create and Update each save at once.
 */
using EntityModel.Models;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTeir.Framework.Utils;
using System.Collections.Generic;
using System.Linq;

namespace DAOTeir.Repository
{
    public class StxMtaxrRepository
    {
        private localdbContext _ctx;

        public StxMtaxrRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public StxMtaxrListEnvelope GetListEnvelope(StxMtaxrListHelper listHelper)
        {
            var qc = GetQueryCriterion(listHelper);

            // Counted before paging, so this is the total of matching rows rather than the page
            // length.
            var count = qc.Count();
            var contacts = qc.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new StxMtaxrListEnvelope(count, contacts);
        }



        public List<Stxmtaxr> GetList(StxMtaxrListHelper listHelper)
        {
            var qc = GetQueryCriterion(listHelper);
            return qc.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Stxmtaxr> GetQueryCriterion(StxMtaxrListHelper listHelper)
        {
            IQueryable<Stxmtaxr> ctx = _ctx.Stxmtaxrs;
            // begin: Here is where you set your criterion
            var predicate = PredicateBuilder.True<Stxmtaxr>();

            // MtaxCode is the only filter and it must match exactly, not as a substring.
            if (!string.IsNullOrEmpty(listHelper.MtaxCode))
            {
                predicate = predicate.And(p => p.MtaxCode.Equals(listHelper.MtaxCode));
            }
            // Falls back to sorting by MtaxCode when orderByParam is null or empty.
            ctx = ctx.Where(predicate).OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "MtaxCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            // end
            return ctx;
        }
        public Stxmtaxr Get(string MtaxCode)
        {
            // Returns null when no row has this code.
            return _ctx.Stxmtaxrs.FirstOrDefault(x => x.MtaxCode == MtaxCode);
        }

        public void Create(Stxmtaxr stxmtaxr)
        {
            _ctx.Stxmtaxrs.Add(stxmtaxr);
            _ctx.SaveChanges();
        }


        public void Update(Stxmtaxr stxmtaxr)
        {
            _ctx.Stxmtaxrs.Update(stxmtaxr);
            // Update marks all columns as modified and SaveChanges writes them immediately.
            _ctx.SaveChanges();
        }
    }
}
