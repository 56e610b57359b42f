/*
 * Reads and updates consignment rows in the Oxcconnes set of the injected localdbContext. The
 * listing page goes through GetListEnvelope, which builds a filtered, sorted query in
 * GetQueryCriterion, counts it and then takes one page of it. Single lookups return the first
 * matching row or null. Several list queries drop rows whose DocStatus is "CAN" and keep only a
 * fixed set of StageNum values. The status updates run raw SQL over a comma-separated string of
 * document numbers rather than loading entities.
 */
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;

namespace DAOTeir.Repository
{
    public class OxcconneRepository
    {
        private localdbContext _ctx;
        public OxcconneRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// Determine list of consignments for the consignment listing page/screen w/ both paging info and filtering
        /// </summary>
        /// <param name="listHelper">data for paging info, and filtering</param>
        /// <returns>envelope of pageing info, and filtered records</returns>
        public OxcconneListEnvelope GetListEnvelope(OxcconneListHelper listHelper)
        {
            // The same query feeds both the count and the page, so the count covers every filtered
            // row, not just the page returned.
            var filteredAndSortedQuery = GetQueryCriterion(listHelper);
            var filteredRecordCount = filteredAndSortedQuery.Count();
            // pageNumber and pageSize are passed through as given; the envelope pairs this page
            // with the full filtered count.
            var data = filteredAndSortedQuery.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            OxcconneListEnvelope envelope = new OxcconneListEnvelope(filteredRecordCount, data);
            return envelope;
        }

        public Oxcconne Get(int docNo, int carrierid)
        {
            // Returns null when no row matches both the document number and the carrier.
            return _ctx.Oxcconnes.FirstOrDefault(x => x.DocNo == docNo && x.Carrierid == carrierid);
        }
        public Oxcconne ConsignmentsList(string conRef)
        {
            return _ctx.Oxcconnes.FirstOrDefault(x => x.RefNo.Equals(conRef));
        }

        /// <summary>
        /// Unlike GetCons, this skips cancelled rows, so a cancelled document gives null here but
        /// its row from GetCons.
        /// </summary>
        public Oxcconne Get(int docNo)
        {
            return _ctx.Oxcconnes.FirstOrDefault(x => x.DocNo == docNo && x.DocStatus != "CAN");
        }

        public Oxcconne GetCons(int docNo)
        {
            return _ctx.Oxcconnes.FirstOrDefault(x => x.DocNo == docNo);
        }

        public void Update(Oxcconne oxcconne)
        {
            _ctx.Oxcconnes.Update(oxcconne);
            _ctx.SaveChanges();
        }

        public List<Oxcconne> ConsignmentNotInTaskYet(List<int> consignmentDocNos, int carrierId)
        {
            // Only stages 0 to 5 pass; a null StageNum is not in the array, so such rows are
            // dropped too.
            var stagenum = new int?[] { 0, 1, 2, 3, 4, 5 };
            // consignmentDocNos holds the documents to leave out; the result is this carrier's
            // open consignments outside that list.
            var consignemnt = _ctx.Oxcconnes.Where(s => !consignmentDocNos.Contains(s.DocNo) && s.DocStatus != "CAN" && s.Carrierid == carrierId && stagenum.Contains(s.StageNum)).ToList();
            return consignemnt;
        }

        public List<Oxcconne> ManifestConsignmentNotInTaskYet(List<string> manifestNo, List<int> consignmentDocNos)
        {
            var stagenum = new int?[] { 0, 1, 2, 3, 4, 5 };
            // Selects by manifest number instead of carrier; the ManNo null test keeps rows
            // without a manifest out.
            var consignemnt = _ctx.Oxcconnes.Where(s => !consignmentDocNos.Contains(s.DocNo) && s.DocStatus != "CAN" && s.ManNo != null && manifestNo.Contains(s.ManNo) && stagenum.Contains(s.StageNum)).ToList();
            return consignemnt;
        }


        public List<Oxcconne> ConsignmentInTask(List<int> consignmentDocNos, int carrierId)
        {
            var stagenum = new int?[] { 0, 1, 2, 3, 4, 5 };
            // Mirror of ConsignmentNotInTaskYet: the same filters, but the result keeps only the
            // listed documents.
            var consignemnt = _ctx.Oxcconnes.Where(s => consignmentDocNos.Contains(s.DocNo) && s.DocStatus != "CAN" && s.Carrierid == carrierId && stagenum.Contains(s.StageNum)).ToList();
            return consignemnt;
        }

        public List<Oxcconne> ConsignmentIByConIds(List<int> consignmentDocNos)
        {
            // No status or stage filter, so cancelled consignments are returned as well.
            var consignemnt = _ctx.Oxcconnes.Where(s => consignmentDocNos.Contains(s.DocNo)).ToList();
            return consignemnt;
        }

        public List<Oxcconne> ConsignmentIByCustomer(string custocode)
        {
            // Stage 5 is left out here, unlike the task queries above.
            var stagenum = new int?[] { 0, 1, 2, 3, 4 };
            var consignemnt = _ctx.Oxcconnes.Where(s => s.CustCode == custocode && s.DocStatus != "CAN" && stagenum.Contains(s.StageNum)).ToList();
            return consignemnt;
        }

        public void UpdateConsignemtStage(string docstatus, string docNos)
        {
            // Keeps only tokens that int.TryParse accepts, so "12,abc,,7" becomes "12,7"; a null
            // string becomes empty.
            var docNoList = string.Join(",", (docNos ?? "").Split(',').Where(d => int.TryParse(d, out _)));
            // With no valid numbers nothing is sent, which avoids an empty IN list.
            if (docNoList.Length > 0)
                _ctx.Database.ExecuteSqlRaw("UPDATE oxcconne SET doc_status = {0} WHERE doc_no in ( " + docNoList + " )", docstatus);
        }

        public void UpdateCompleteConsignemtStage(string docstatus, string docNos, DateTime devicetime, String userId)
        {
            // Same number filtering as UpdateConsignemtStage, but it also stamps the update date,
            // time and user on each matched row.
            var docNoList = string.Join(",", (docNos ?? "").Split(',').Where(d => int.TryParse(d, out _)));
            // update_date takes the date of the device time. update_time takes
            // only hours and minutes in 24-hour form, so 2:05 PM becomes "14:05".
            if (docNoList.Length > 0)
                _ctx.Database.ExecuteSqlRaw("UPDATE oxcconne SET doc_status = {0}, update_date = {1}, update_time = {2}, update_id = {3} WHERE doc_no in ( " + docNoList + " )",
                docstatus, NodaTime.LocalDate.FromDateTime(devicetime), devicetime.ToString("HH:mm"), userId);

        }
        private IQueryable<Oxcconne> GetQueryCriterion(OxcconneListHelper listHelper)
        {
            var queryableResultWithIncludes = _ctx.Oxcconnes;

           
            // Starts from an always-true predicate and ANDs on each non-empty filter; with no
            // filters every row is listed.
            var pred = PredicateBuilder.True<Oxcconne>();
         
            if (!String.IsNullOrEmpty(listHelper.CustCode))
            {
                pred = pred.And(p => p.CustCode.Equals(listHelper.CustCode));
            }

            if (!String.IsNullOrEmpty(listHelper.quickSearch))
            {
                // Matches the customer code ignoring case, or any row whose Contact contains the
                // search text.
                pred = pred.And(p => p.CustCode.ToLower().Equals(listHelper.quickSearch.ToLower()) || p.Contact.Contains(listHelper.quickSearch));
            }

            // Sorting falls back to "custCode" when no order field is given; the flag picks the
            // direction.
            var filteredAndSortedQuery = queryableResultWithIncludes
                .Where(pred)
                .OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "custCode" : listHelper.orderByParam, listHelper.isSortOrderDescending);

            return filteredAndSortedQuery;
        }

        public Oxcconne GetConDetails(String conRefNo)
        {
            // Same query as GetConStage: the first row whose RefNo equals the reference, or null.
            return _ctx.Oxcconnes.Where(x => x.RefNo.Equals(conRefNo)).FirstOrDefault();
        }
        public Oxcconne GetConStage(String conRefNo)
        {
            return _ctx.Oxcconnes.Where(x => x.RefNo.Equals(conRefNo)).FirstOrDefault();
        }

    }
}
