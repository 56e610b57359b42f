/*
 * Stores notes on deals together with their attached files, through the shared EF Core context.
 * Paged listings use GetQueryCriterion and ToPageList, as the attachment repository does; raw SQL
 * serves the per-deal lookups and deletions. A note and its attachment rows are kept in step.
 * Create saves the note first and then links each named attachment to the note's record number,
 * Update deletes the note's attachment rows and inserts the supplied list again, and deletion
 * removes both.
 */
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using NodaTime;

namespace DAOTeir.Repository
{
    public class DealnoteRepository
    {
        localdbContext _ctx;
        public DealnoteRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// The total is counted before paging, so the grid can show how many notes match beyond the
        /// current page.
        /// </summary>
        public DealnoteGridListEnvelope GetGridListEnvelope(DealnoteListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            var count = query.Count();
            var dealnotesList = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            return new DealnoteGridListEnvelope(count, dealnotesList);
        }

        public List<Dealnote> GetList(DealnoteListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            return query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        /// <summary>
        /// The read is untracked; it returns null when no note has this record number.
        /// </summary>
        public Dealnote GetByRecNo(long recNo)
        {
            return _ctx.Dealnotes.AsNoTracking().FirstOrDefault(x => x.Recno == recNo);
        }

        public void DeleteDealNoteByNoteRecNo(long recNo)
        {
            // Removes the note itself, then every attachment row linked to it through
            // dealnotesrecno; each statement runs immediately.
            string query = $"DELETE FROM DealNotes WHERE recNo={recNo}";
            _ctx.Database.ExecuteSqlRaw(query);
            _ctx.SaveChanges();
            query = $"DELETE FROM DealNotesAttachment WHERE dealnotesrecno={recNo}";
            _ctx.Database.ExecuteSqlRaw(query);
            _ctx.SaveChanges();
        }

        public List<Dealnote> GetDealNotesListByDealRecNo(long dealRecNo, long activityRecNo, string orderBy)
        {
            // Normalizes the direction so only ASC or DESC reaches the SQL text. Empty, null or
            // "undefined" become DESC, "asc" in any case becomes ASC, and any other value, such as
            // "newest", becomes DESC.
            if (string.IsNullOrEmpty(orderBy) || orderBy == "undefined")
            {
                orderBy = "DESC";
            }
            orderBy = string.Equals(orderBy, "ASC", StringComparison.OrdinalIgnoreCase) ? "ASC" : "DESC";
            string whrCrit = $"dealRecNo={dealRecNo} order by recNo {orderBy}";
            // An activity of 0 means all activities of the deal; a non-zero value narrows the
            // result to that one activity.
            if (activityRecNo != 0)
            {
                whrCrit = $"dealRecNo={dealRecNo} and activityRecNo={activityRecNo} order by recNo {orderBy}";
            }

            return _ctx.Dealnotes.FromSqlRaw($"SELECT * FROM DealNotes WHERE {whrCrit}")
                .ToList();
        }
        public List<Dealnotesattachment> GetDealNotesAttachmentListByDealRecNo(long dealRecNo)
        {
            // Returns every note attachment of the deal, across all of its notes.
            return _ctx.Dealnotesattachments.FromSqlRaw($"SELECT * FROM DealNotesAttachment WHERE dealRecNo={dealRecNo}")
               .ToList();
        }

        public Dealnote Create(Dealnote dealNotes)
        {
            dealNotes.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
            _ctx.Dealnotes.Add(dealNotes);
            // The note is saved first so that it has its Recno, which each attachment needs as its
            // dealnotesrecno link.
            _ctx.SaveChanges();
            if (dealNotes.dealNotesAttachmentList != null && dealNotes.dealNotesAttachmentList.Count > 0)
            {
                foreach (var item in dealNotes.dealNotesAttachmentList)
                {
                    // Entries without a file name are skipped. The rest take the note's deal,
                    // record number and creator, and get their own creation time.
                    if (!string.IsNullOrEmpty(item.Filename))
                    {
                        item.Dealrecno = dealNotes.Dealrecno;
                        item.Dealnotesrecno = dealNotes.Recno;
                        item.Createdbyrecno = dealNotes.Createdbyrecno;
                        item.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        _ctx.Dealnotesattachments.Add(item);
                        _ctx.SaveChanges();
                    }
                }
            }
            return dealNotes;
        }

        public Dealnote Update(Dealnote dealNotes)
        {
            _ctx.Update(dealNotes);
            _ctx.SaveChanges();

            // Attachments are replaced rather than merged: all existing rows for the note are
            // deleted, then the passed list is inserted. An empty or null list therefore leaves
            // the note with no attachments.
            string query = $"DELETE FROM DealNotesAttachment WHERE dealNotesRecNo={dealNotes.Recno}";
            _ctx.Database.ExecuteSqlRaw(query);
            _ctx.SaveChanges();
            if (dealNotes.dealNotesAttachmentList != null && dealNotes.dealNotesAttachmentList.Count > 0)
            {
                foreach (var item in dealNotes.dealNotesAttachmentList)
                {
                    if (!string.IsNullOrEmpty(item.Filename))
                    {
                        item.Dealrecno = dealNotes.Dealrecno;
                        item.Dealnotesrecno = dealNotes.Recno;
                        item.Createdbyrecno = dealNotes.Createdbyrecno;
                        item.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        _ctx.Dealnotesattachments.Add(item);
                        _ctx.SaveChanges();
                    }
                }
            }
            return dealNotes;
        }

        private IQueryable<Dealnote> GetQueryCriterion(DealnoteListHelper listHelper)
        {
            // Only the criteria that are set add a filter; sorting falls back to recNo when no
            // column name is given.
            var query = _ctx.Dealnotes as IQueryable<Dealnote>;
            if (listHelper.recNo != null)
            {
                query = query.Where(x => x.Recno == listHelper.recNo);
            }
            if (listHelper.dealRecNo != null)
            {
                query = query.Where(x => x.Dealrecno == listHelper.dealRecNo);
            }

            query = query.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending, false);
            return query;
        }
    }
}
