/*
 * Builds filtered, sorted and paged queries over customer issue rows for one customer code, and
 * also reads, inserts and updates single rows through the shared context. GetQueryCriterion is the
 * one place where the filter and sort are built. GetListEnvelope runs that query twice, once for
 * the full match count and once for the requested page, while GetList runs only the page.
 * GetIssueListByCustomerCodes skips the criterion and sends a parameterized raw SQL query instead.
 * Create and Update each call SaveChanges right away, so every call is its own database save.
 */
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace DAOTeir.Repository
{
    public class ItgCustIsuRepository
    {
        /// <summary>
        /// Injected context used by every method; a SaveChanges call here saves all changes pending
        /// on it, not only the entity passed in.
        /// </summary>
        private localdbContext _ctx;
        public ItgCustIsuRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// The count runs on the filtered query before paging, so it is the total number of matches
        /// across all pages rather than the size of the returned page; the count and the page are
        /// two separate database queries.
        /// </summary>
        public ItgCustIsuListEnvelope GetListEnvelope(ItgCustIsuListHelper listHelper, string custcode)
        {
            //get the core IQeryable criterion/result for paging
            var query = GetQueryCriterion(listHelper, custcode);

            //get the GROSS count
            var count = query.Count();

            //get now total count and result for current page 
            var list = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            //return the envelop to the caller (service agent)
            return new ItgCustIsuListEnvelope(count, list);
        }

        //this method is to reuse the criterion
        private IQueryable<Itgcustisu> GetQueryCriterion(ItgCustIsuListHelper listHelper, string custcode)
        {
            // The custcode argument is always applied as an exact match, so the
            // listHelper.CustCode filter below can only narrow results within this one customer,
            // never widen them.
            var query = _ctx.Itgcustisus.Where(s=>s.CustCode==custcode);
            // Starting point for the optional filters; each helper field that passes its check
            // below adds one more condition joined with And, so a row must meet every supplied
            // filter.
            var predicate = PredicateBuilder.True<Itgcustisu>();

            if (!string.IsNullOrEmpty(listHelper.Id.ToString()))
            {
                predicate = predicate.And(p => p.Id.Equals(listHelper.Id));
            }
            if (!string.IsNullOrEmpty(listHelper.AddId))
            {
                // Text filters use Contains, which is a substring match: an AddId filter of "ad"
                // matches both "admin" and "load".
                predicate = predicate.And(p => p.AddId.Contains(listHelper.AddId));
            }
            if (!string.IsNullOrEmpty(listHelper.UpdateId))
            {
                predicate = predicate.And(p => p.UpdateId.Contains(listHelper.UpdateId));
            }
            if (!string.IsNullOrEmpty(listHelper.CustCode))
            {
                predicate = predicate.And(p => p.CustCode.Contains(listHelper.CustCode));
            }
            if (!string.IsNullOrEmpty(listHelper.BusName))
            {
                predicate = predicate.And(p => p.BusName.Contains(listHelper.BusName));
            }
            if (!string.IsNullOrEmpty(listHelper.ContactName))
            {
                predicate = predicate.And(p => p.ContactName.Contains(listHelper.ContactName));
            }
            if (!string.IsNullOrEmpty(listHelper.Phone))
            {
                predicate = predicate.And(p => p.Phone.Contains(listHelper.Phone));
            }
            if (!string.IsNullOrEmpty(listHelper.MobilePhone))
            {
                predicate = predicate.And(p => p.MobilePhone.Contains(listHelper.MobilePhone));
            }
            if (!string.IsNullOrEmpty(listHelper.Fax))
            {
                predicate = predicate.And(p => p.Fax.Contains(listHelper.Fax));
            }
            if (!string.IsNullOrEmpty(listHelper.EmailAddress))
            {
                predicate = predicate.And(p => p.EmailAddress.Contains(listHelper.EmailAddress));
            }
            if (!string.IsNullOrEmpty(listHelper.ConDocNo.ToString()))
            {
                predicate = predicate.And(p => p.ConDocNo.ToString().Equals(listHelper.ConDocNo));
            }
            if (!string.IsNullOrEmpty(listHelper.ConDocType))
            {
                predicate = predicate.And(p => p.ConDocType.Contains(listHelper.ConDocType));
            }
            if (!string.IsNullOrEmpty(listHelper.ConRefNo))
            {
                predicate = predicate.And(p => p.ConRefNo.Contains(listHelper.ConRefNo));
            }
            if (!string.IsNullOrEmpty(listHelper.ConDate))
            {
                // The date column is compared as text, so a partial value such as a year alone can
                // match; what matches depends on the text form the database produces for the date.
                predicate = predicate.And(p => p.ConDate.ToString().Contains(listHelper.ConDate));
            }
            if (!string.IsNullOrEmpty(listHelper.SendName))
            {
                predicate = predicate.And(p => p.SendName.Contains(listHelper.SendName));
            }
            if (!string.IsNullOrEmpty(listHelper.SendAddress))
            {
                predicate = predicate.And(p => p.SendAddress.Contains(listHelper.SendAddress));
            }
            if (!string.IsNullOrEmpty(listHelper.RecvName))
            {
                predicate = predicate.And(p => p.RecvName.Contains(listHelper.RecvName));
            }
            if (!string.IsNullOrEmpty(listHelper.RecvAddress))
            {
                predicate = predicate.And(p => p.RecvAddress.Contains(listHelper.RecvAddress));
            }
            if (!string.IsNullOrEmpty(listHelper.ItemQty.ToString()))
            {
                predicate = predicate.And(p => p.ItemQty.ToString().Contains(listHelper.ItemQty.ToString()));
            }
            if (!string.IsNullOrEmpty(listHelper.PalletQty.ToString()))
            {
                predicate = predicate.And(p => p.PalletQty.ToString().Contains(listHelper.PalletQty.ToString()));
            }
            if (!string.IsNullOrEmpty(listHelper.Status))
            {
                predicate = predicate.And(p => p.Status.Contains(listHelper.Status));
            }
            if (!string.IsNullOrEmpty(listHelper.IssueType))
            {
                predicate = predicate.And(p => p.IssueType.Contains(listHelper.IssueType));
            }
            if (!string.IsNullOrEmpty(listHelper.Priority))
            {
                predicate = predicate.And(p => p.Priority.Contains(listHelper.Priority));
            }
            if (!string.IsNullOrEmpty(listHelper.Problem))
            {
                predicate = predicate.And(p => p.Problem.Contains(listHelper.Problem));
            }
            if (!string.IsNullOrEmpty(listHelper.Solution))
            {
                predicate = predicate.And(p => p.Solution.Contains(listHelper.Solution));
            }
            if (!string.IsNullOrEmpty(listHelper.DelegatedTo))
            {
                predicate = predicate.And(p => p.DelegatedTo.Contains(listHelper.DelegatedTo));
            }
            if (!string.IsNullOrEmpty(listHelper.ManifestDate))
            {
                predicate = predicate.And(p => p.ManifestDate.ToString().Contains(listHelper.ManifestDate));
            }
            if (!string.IsNullOrEmpty(listHelper.ManifestTime))
            {
                predicate = predicate.And(p => p.ManifestTime.Contains(listHelper.ManifestTime));
            }
            if (!string.IsNullOrEmpty(listHelper.SendContact))
            {
                predicate = predicate.And(p => p.SendContact.Contains(listHelper.SendContact));
            }
            if (!string.IsNullOrEmpty(listHelper.SendPh))
            {
                predicate = predicate.And(p => p.SendPh.Contains(listHelper.SendPh));
            }
            if (!string.IsNullOrEmpty(listHelper.RecvContact))
            {
                predicate = predicate.And(p => p.RecvContact.Contains(listHelper.RecvContact));
            }
            if (!string.IsNullOrEmpty(listHelper.RecvPh))
            {
                predicate = predicate.And(p => p.RecvPh.Contains(listHelper.RecvPh));
            }
            if (!string.IsNullOrEmpty(listHelper.ChargeLoc))
            {
                predicate = predicate.And(p => p.ChargeLoc.Contains(listHelper.ChargeLoc));
            }
            if (!string.IsNullOrEmpty(listHelper.ActivityLog))
            {
                predicate = predicate.And(p => p.ActivityLog.Contains(listHelper.ActivityLog));
            }
            if (!string.IsNullOrEmpty(listHelper.ManifestNo))
            {
                predicate = predicate.And(p => p.ManifestNo.Contains(listHelper.ManifestNo));
            }
            if (!string.IsNullOrEmpty(listHelper.ManifestDoc.ToString()))
            {
                predicate = predicate.And(p => p.ManifestDoc.ToString().Contains(listHelper.ManifestDoc.ToString()));
            }
            if (!string.IsNullOrEmpty(listHelper.Weight.ToString()))
            {
                predicate = predicate.And(p => p.Weight.ToString().Contains(listHelper.Weight.ToString()));
            }
            if (!string.IsNullOrEmpty(listHelper.EmailTo))
            {
                predicate = predicate.And(p => p.EmailTo.Contains(listHelper.EmailTo));
            }
            if (!string.IsNullOrEmpty(listHelper.WhOrdDocNo.ToString()))
            {
                predicate = predicate.And(p => p.WhOrdDocNo.ToString().Contains(listHelper.WhOrdDocNo.ToString()));
            }


            // All the collected conditions are applied in one Where on top of the custcode filter;
            // nothing is sent to the database until the query is counted or enumerated.
            query = query.Where(predicate);

            // With no orderByParam the sort falls back to Id, so paging always has a column to
            // order by; the direction comes from isSortOrderDescending.
            query = query.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "Id" : listHelper.orderByParam, listHelper.isSortOrderDescending, false);

            return query;
        }

        //to get the list only with the same criterion set in previous method but for a page size
        public List<Itgcustisu> GetList(ItgCustIsuListHelper listHelper, string custcode)
        {
            // Same filter and sort as GetListEnvelope but without the count query, for callers
            // that need only the rows of one page.
            return (GetQueryCriterion(listHelper, custcode).ToPageList(listHelper.pageNumber, listHelper.pageSize));
        }

        public List<Itgcustisu> GetIssueListByCustomerCodes(string custCodes)
        {
            // The input is split on the three-character sequence quote, comma, quote, so
            // "A','B','C" gives A, B and C; text without that sequence yields a single code, and
            // null becomes one empty code.
            var codes = (custCodes ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
            // Only numbered placeholders go into the SQL text, never the codes themselves: for
            // three codes the clause reads In ({0},{1},{2}).
            string sql = string.Format("SELECT * from Itgcustisu where cust_code In ({0})", string.Join(",", codes.Select((c, i) => "{" + i + "}")));
            // FromSqlRaw binds each placeholder to the code at the same position as a database
            // parameter; the result is neither filtered further nor paged.
            return _ctx.Itgcustisus.FromSqlRaw(sql, codes.Cast<object>().ToArray()).ToList();
        }

        /// <summary>
        /// Returns null when no row has this id.
        /// </summary>
        public Itgcustisu? Get(int id)
        {
            return _ctx.Itgcustisus.FirstOrDefault(x => x.Id == id);
        }

        public void Create(Itgcustisu itgcustisu)
        {
            _ctx.Itgcustisus.Add(itgcustisu);
            // Saves immediately; any other pending changes on the shared context are saved along
            // with this insert.
            _ctx.SaveChanges();
        }

        public void Update(Itgcustisu itgcustisu)
        {
            // Update marks the whole entity as modified, so every property of the passed object is
            // written back, including ones the caller left at default values.
            _ctx.Itgcustisus.Update(itgcustisu);
            _ctx.SaveChanges();
        }
    }
}
