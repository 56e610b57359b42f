/*
 * Reads and writes Stxchrtr rows through the injected localdbContext. GetListEnvelope and GetList
 * both get a filtered, sorted query from GetQueryCriterion and then page it with the helper's
 * pageNumber and pageSize. The envelope version also counts every match before paging, so callers
 * get the total next to one page. Get finds a row by account number, Create and Update save at
 * once, and GetDropdownList reads the category 'A' rows with a fixed SQL statement.
 */
using EntityModel.Models;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTeir.Framework.Utils;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System;

namespace DAOTeir.Repository
{
    public class StxChrtrRepository
    {
        private localdbContext _ctx;

        public StxChrtrRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public StxchrtrListEnvelope GetListEnvelope(StxChrtrListHelper listHelper)
        {
            var qc = GetQueryCriterion(listHelper);

            // Count runs on the filtered query before paging, so it is the number of all matches,
            // not of the returned page.
            var count = qc.Count();
            var contacts = qc.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new StxchrtrListEnvelope(count, contacts);
        }



        public List<Stxchrtr> GetList(StxChrtrListHelper listHelper)
        {
            var qc = GetQueryCriterion(listHelper);
            return qc.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        private IQueryable<Stxchrtr> GetQueryCriterion(StxChrtrListHelper listHelper)
        {
            IQueryable<Stxchrtr> ctx = _ctx.Stxchrtrs;
            // begin: Here is where you set your criterion
            var predicate = PredicateBuilder.True<Stxchrtr>();

            // A null or empty value skips its filter. AcctNo and AcctCat must match exactly; the
            // other filters match on a substring, so AcctDesc "cash" also keeps "petty cash".
            if (!string.IsNullOrEmpty(listHelper.AcctNo))
            {
                predicate = predicate.And(p => p.AcctNo.Equals(listHelper.AcctNo));
            }
            if (!string.IsNullOrEmpty(listHelper.AcctType))
            {
                predicate = predicate.And(p => p.AcctType.Contains(listHelper.AcctType));
            }
            if (!string.IsNullOrEmpty(listHelper.AcctDesc))
            {
                predicate = predicate.And(p => p.AcctDesc.Contains(listHelper.AcctDesc));
            }
            if (!string.IsNullOrEmpty(listHelper.AcctCat))
            {
                predicate = predicate.And(p => p.AcctCat.Equals(listHelper.AcctCat));
            }
            if (!string.IsNullOrEmpty(listHelper.ProcessingSeq))
            {
                predicate = predicate.And(p => p.ProcessingSeq.Contains(listHelper.ProcessingSeq));
            }
            if (!string.IsNullOrEmpty(listHelper.IncrWithCrdt))
            {
                predicate = predicate.And(p => p.IncrWithCrdt.Contains(listHelper.IncrWithCrdt));
            }
            if (!string.IsNullOrEmpty(listHelper.SubtotalGroup))
            {
                predicate = predicate.And(p => p.SubtotalGroup.Contains(listHelper.SubtotalGroup));
            }
            // Sorting falls back to acctNo when orderByParam is null or empty;
            // isSortOrderDescending picks the direction either way.
            ctx = ctx.Where(predicate).OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "acctNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);
            // end
            return ctx;
        }
        public Stxchrtr Get(string acctNo)
        {
            // Returns null when no row has this account number.
            return _ctx.Stxchrtrs.FirstOrDefault(x => x.AcctNo == acctNo);
        }

        public void Create(Stxchrtr stxchrtr)
        {
            _ctx.Stxchrtrs.Add(stxchrtr);
            // Each Create or Update saves on its own, so one call is one round of writes.
            _ctx.SaveChanges();
        }


        public void Update(Stxchrtr stxchrtr)
        {
            // Update marks the whole entity as modified, so every mapped column is written, not
            // just the changed ones.
            _ctx.Stxchrtrs.Update(stxchrtr);
            _ctx.SaveChanges();
        }

        public StxchrtrListEnvelope GetDropdownList()
        {
            // The string has no interpolated values. FromSqlRaw maps the selected columns onto
            // Stxchrtr properties, so this column list has to fit that mapping.
            string query = $"SELECT acct_no, acct_type,acct_desc,acct_cat,processing_seq,incr_with_crdt,subtotal_group FROM stxchrtr WHERE acct_cat ='A'";

            // Execute the raw SQL query and map the result to a list of Stxchrtr objects
            var result = _ctx.Stxchrtrs.FromSqlRaw(query).ToList();
            // No paging here, so the count is just the number of rows read.
            return new StxchrtrListEnvelope(result.Count, result);
        }
    }
}
