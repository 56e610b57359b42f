/*
 * Reads and writes Stxinfor rows through the injected localdbContext. GetQueryCriterion builds the
 * filtered, sorted query that both GetListEnvelope and GetList page. GetListEnvelope also counts
 * every match before paging. Get looks a row up by source type, Create and Update save at once,
 * and GetDropdownList reads the source type 'D' rows with a fixed SQL statement.
 */
using EntityModel.Models;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTeir.Framework.Utils;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;

namespace DAOTeir.Repository
{
    public class StxInforRepository
    {
        private localdbContext _ctx;

        public StxInforRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public StxInforListEnvelope GetListEnvelope(StxInforListHelper listHelper)
        {
            var qc = GetQueryCriterion(listHelper);

            // The count comes from the unpaged query, so it is the total match count for the
            // filters.
            var count = qc.Count();
            var contacts = qc.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new StxInforListEnvelope(count, contacts);
        }



        public List<Stxinfor> GetList(StxInforListHelper listHelper)
        {
            var qc = GetQueryCriterion(listHelper);
            return qc.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Stxinfor> GetQueryCriterion(StxInforListHelper listHelper)
        {
            IQueryable<Stxinfor> ctx = _ctx.Stxinfors;
            // begin: Here is where you set your criterion
            var predicate = PredicateBuilder.True<Stxinfor>();

            // Empty or null strings skip their filter. SrcType must match exactly; SrcKey,
            // SrcDesc, SrcCharDesc and SrcAcctNo match on a substring.
            if (!string.IsNullOrEmpty(listHelper.SrcType))
            {
                predicate = predicate.And(p => p.SrcType.Equals(listHelper.SrcType));
            }
            if (!string.IsNullOrEmpty(listHelper.SrcKey))
            {
                predicate = predicate.And(p => p.SrcKey.Contains(listHelper.SrcKey));
            }
            if (!string.IsNullOrEmpty(listHelper.SrcDesc))
            {
                predicate = predicate.And(p => p.SrcDesc.Contains(listHelper.SrcDesc));
            }
            // This filter is checked against null rather than emptiness, so a value such as 0 is
            // still applied as an exact match.
            if(listHelper.SrcNumDesc != null)
            {
                predicate = predicate.And(p => p.SrcNumDesc == listHelper.SrcNumDesc);
            }
            if (!string.IsNullOrEmpty(listHelper.SrcCharDesc))
            {
                predicate = predicate.And(p => p.SrcCharDesc.Contains(listHelper.SrcCharDesc));
            }
            if (!string.IsNullOrEmpty(listHelper.SrcAcctNo))
            {
                predicate = predicate.And(p => p.SrcAcctNo.Contains(listHelper.SrcAcctNo));
            }
            // Sorting defaults to SrcType when no orderByParam is given.
            ctx = ctx.Where(predicate).OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "SrcType" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            // end
            return ctx;
        }
        public Stxinfor Get(string SrcType)
        {
            // Matches on SrcType alone and returns the first such row, or null if none.
            return _ctx.Stxinfors.FirstOrDefault(x => x.SrcType == SrcType);
        }

        public void Create(Stxinfor stxinfor)
        {
            _ctx.Stxinfors.Add(stxinfor);
            // Saves right away, so each call writes to the database on its own.
            _ctx.SaveChanges();
        }


        public void Update(Stxinfor stxinfor)
        {
            _ctx.Stxinfors.Update(stxinfor);
            _ctx.SaveChanges();
        }

        public StxInforListEnvelope GetDropdownList()
        {
            // A fixed query with no interpolated values; its columns must fit the Stxinfor mapping
            // that FromSqlRaw fills.
            string query = $"SELECT src_type, src_key, src_desc, src_num_desc, src_char_desc ,src_acct_no FROM stxinfor WHERE src_type='D'";

            // Execute the raw SQL query and map the result to a list of Stxinfor objects
            var result = _ctx.Stxinfors.FromSqlRaw(query).ToList();
            // The whole unpaged result is returned, so the count is the list length.
            return new StxInforListEnvelope(result.Count, result);
        }
    }
}
