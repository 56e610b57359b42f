/*
 * Reads and writes deal attachment rows through the shared EF Core context. Paged listings go
 * through GetQueryCriterion, which filters and sorts, and ToPageList then cuts out one page; the
 * grid variant also counts all matches first. A raw SQL lookup lists a deal's attachments,
 * optionally for one activity. Create and Update save each change at once.
 */
using EntityModel.Models;
using DAOTeir.ListEnvelopes;
using DAOTeir.Framework.Utils;
using DAOTeir.ListHelpers;
using Microsoft.EntityFrameworkCore;
using NodaTime;

namespace DAOTeir.Repository
{
    public class DealattachmentRepository
    {
        localdbContext _ctx;
        public DealattachmentRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// The count is taken before paging, so the envelope carries the total of all matching rows
        /// alongside one page; this runs two database queries.
        /// </summary>
        public DealAttachmentGridListEnvelope GetGridListEnvelope(DealAttachmentListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            var count = query.Count();
            var dealAttachmentList = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            return new DealAttachmentGridListEnvelope(count, dealAttachmentList);
        }

        public List<Dealattachment> GetList(DealAttachmentListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            return query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        /// <summary>
        /// The read is untracked, so edits to the returned row persist only through Update. Returns
        /// null when no row matches.
        /// </summary>
        public Dealattachment GetByRecNo(long? recNo)
        {
            return _ctx.Dealattachments.AsNoTracking().FirstOrDefault(x => x.Recno == recNo);
        }
         public List<Dealattachment> GetAttachmentListByDealRecNo(long dealRecNo,long activityRecNo)
        {
            // Rows come newest first by recNo. For deal 5 and activity 0 the clause is
            // "dealRecNo=5 order by recNo desc"; a non-zero activity, say 9, adds "and
            // activityRecNo=9".
            string whrCrit = $"dealRecNo={dealRecNo} order by recNo desc";
            if (activityRecNo != 0)
            {
                whrCrit = $"dealRecNo={dealRecNo} and activityRecNo={activityRecNo} order by recNo desc";
            }
            return _ctx.Dealattachments.FromSqlRaw($"SELECT * FROM Dealattachment WHERE {whrCrit}")
                .ToList();
        }
        public Dealattachment Create(Dealattachment dealattachment)
        {
            dealattachment.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
            _ctx.Dealattachments.Add(dealattachment);
            _ctx.SaveChanges();
            return dealattachment;
        }

        public Dealattachment Update(Dealattachment Dealattachment)
        {
            _ctx.Dealattachments.Update(Dealattachment);
            _ctx.SaveChanges();
            return Dealattachment;
        }

        private IQueryable<Dealattachment> GetQueryCriterion(DealAttachmentListHelper listHelper)
        {
            // A filter is added only for a criterion that is set; a null recNo or dealRecNo leaves
            // that filter out.
            var query = _ctx.Dealattachments as IQueryable<Dealattachment>;
            if (listHelper.recNo != null)
            {
                query = query.Where(x => x.Recno == listHelper.recNo);
            }
            if (listHelper.dealRecNo != null)
            {
                query = query.Where(x => x.Dealrecno == listHelper.dealRecNo);
            }

            // Sorts by the caller's column name and falls back to recNo when none is given, so
            // paging has a fixed order.
            query = query.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending, false);
            return query;
        }
    }
}
