/*
 * Keeps timing rows in Oxcjtimes, linked to consignments through MasterDocNo. Create returns the
 * saved entity, GetTaskTime loads the rows for a list of consignments, and the two completion
 * methods stamp pickup or delivery date and time on many rows with raw SQL.
 */
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using NodaTime;

namespace DAOTeir.Repository
{
    public class OxcjtimeRepository
    {
        private localdbContext _ctx;
        public OxcjtimeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxcjtime Get(String RefNo)
        {
            return _ctx.Oxcjtimes.FirstOrDefault(x => x.RefNo == RefNo);
        }


        public Oxcjtime Create(Oxcjtime oxcjtime)
        {
            // Add returns an entry whose Entity is handed back after SaveChanges, so any
            // store-generated values are filled in.
            var item = _ctx.Oxcjtimes.Add(oxcjtime);
            _ctx.SaveChanges();
            return item.Entity;
        }

        public List<Oxcjtime> GetTaskTime(List<int> consignmentDocNos)
        {
            var taskTime = _ctx.Oxcjtimes.Where(s => consignmentDocNos.Contains(s.MasterDocNo)).ToList();
            return taskTime;
        }
        public void Update(Oxcjtime oxcjtime)
        {
            _ctx.Oxcjtimes.Update(oxcjtime);
            _ctx.SaveChanges();
        }
        public void UpdateCompletePickupTaskTime(string docNos, DateTime deviceTime)
        {
            // Keeps only integer tokens, so "3,x,9" becomes "3,9"; with none left the update is
            // skipped.
            var docNoList = string.Join(",", (docNos ?? "").Split(',').Where(d => int.TryParse(d, out _)));
            if (docNoList.Length > 0)
                _ctx.Database.ExecuteSqlRaw("UPDATE oxcjtime SET date_job_pu={0}, time_job_pu= {1} WHERE master_doc_no in ( " + docNoList + " )",
                LocalDateTime.FromDateTime(deviceTime), deviceTime.ToString("HH:mm"));
        }

        public void UpdateCompleteDeliveryTaskTime(string docNos, DateTime deviceTime)
        {
            // Same as the pickup update, but it writes the delivery date and time columns instead.
            var docNoList = string.Join(",", (docNos ?? "").Split(',').Where(d => int.TryParse(d, out _)));
            if (docNoList.Length > 0)
                _ctx.Database.ExecuteSqlRaw("UPDATE oxcjtime SET date_job_del={0}, time_job_del= {1} WHERE master_doc_no in ( " + docNoList + " )",
                LocalDateTime.FromDateTime(deviceTime), deviceTime.ToString("HH:mm"));
        }

    }
}
