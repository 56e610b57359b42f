/*
 * Reads and writes leads, lead notes with their file attachments, lead assignment and change logs,
 * and lead timeline entries through one shared database context. List methods build a filtered,
 * sorted query in a private criterion method, count it for the total, then take one page into an
 * envelope or list. Some single-field changes and note lookups use raw SQL, while whole-entity
 * saves go through the context's change tracking. Create and Update run in a transaction and
 * replace empty text fields with defaults before saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTier.ListEnvelopes;
using DAOTier.ListHelpers;
using DAOTier.Exceptions;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using Microsoft.EntityFrameworkCore;
using NodaTime;

namespace DAOTeir.Repository
{
    /// <summary>
    /// Every call goes through the one injected context, so the tracked entities and pending
    /// changes of one method can still be seen by the next.
    /// </summary>
    public class LeadRepository
    {
        private localdbContext _ctx;
        public LeadRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        #region QueryData

        public LeadGridListEnvelope GetGridListEnvelope(LeadListHelper listHelper)
        {
            // The count is taken on the filtered query before paging, so the envelope carries the
            // total number of matches, not just the size of this page.
            var q = GetQueryCriterion(listHelper);
            int count = q.Count();

            var result = q.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new LeadGridListEnvelope(count, result);
        }

      
        public List<Lead> GetList(LeadListHelper listHelper)
        {
            var q = GetQueryCriterion(listHelper);
            var result = q.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return result;
        }

     
        /// <summary>
        /// AsNoTracking returns a copy the context does not follow, so changing it has no effect
        /// until it is passed back through Update; GetByRecNo below returns a tracked entity
        /// instead.
        /// </summary>
        public Lead GetViewByRecNo(long? recNo)
        {
            var lead = _ctx.Leads.AsNoTracking().FirstOrDefault(x => x.Recno == recNo);

            return lead;
        }


        //--Leadnotes 
        public List<Leadnote> GetLeadNotesListByRecNo(long leadRecNo, long activityRecNo, string orderBy)
        {
            // Any order word other than ASC or DESC in any case becomes DESC, because the word is
            // placed directly into the SQL text: "asc" is kept, while null, "undefined" or "name"
            // all become "DESC".
            if (string.IsNullOrEmpty(orderBy) || orderBy == "undefined"
                || !(orderBy.Equals("ASC", StringComparison.OrdinalIgnoreCase) || orderBy.Equals("DESC", StringComparison.OrdinalIgnoreCase)))
            {
                orderBy = "DESC";
            }

            string sqlWhere = $"lead_Rec_No={leadRecNo} order by rec_no {orderBy}";
            // An activityRecNo of 0 means no activity filter, so every note of the lead is
            // returned.
            if (activityRecNo != 0)
            {
                sqlWhere = $"lead_Rec_No={leadRecNo} and activityRecNo={activityRecNo} order by rec_No {orderBy}";
            }


            var leadNotes = _ctx.Leadnotes.FromSqlRaw($"SELECT * FROM LeadNote WHERE {sqlWhere}")
                .ToList();

            return leadNotes;
        }

        /// <summary>
        /// Returns every attachment whose leadRecNo matches, across all notes of that lead.
        /// </summary>
        public List<Leadnotesattachment> GetLeadNotesAttachmentListByDealRecNo(long leadRecNo)
        {

            var dealNotes = _ctx.Leadnotesattachments.FromSqlRaw($"SELECT * FROM LeadNotesAttachment WHERE leadRecNo={leadRecNo}")
                .ToList();

            return dealNotes;
        }

        /// <summary>
        /// The attachments are replaced, not merged: every stored attachment of the note is
        /// deleted, then each attachment in the incoming list is inserted again as a new row.
        /// </summary>
        public Leadnote UpdateLeadNotes(Leadnote leadNote)
        {
            _ctx.Leadnotes.Update(leadNote);
            _ctx.SaveChanges();

            string deleteQuery = $"DELETE FROM LeadNotesAttachment WHERE leadNotesRecNo={leadNote.RecNo}";
            _ctx.Database.ExecuteSqlRaw(deleteQuery);
            _ctx.SaveChanges();

            if (leadNote.leadNotesAttachmentList != null && leadNote.leadNotesAttachmentList.Count > 0)
            {
                foreach (var item in leadNote.leadNotesAttachmentList)
                {
                    // Entries with a null or empty Filename are skipped, so they are neither kept
                    // nor re-added after the delete above.
                    if (!string.IsNullOrEmpty(item.Filename))
                    {
                        // Each attachment takes its lead and note keys from the note itself, so
                        // whatever keys the caller put on the attachment are overwritten.
                        item.Leadrecno = leadNote.LeadRecNo;
                        item.Leadnotesrecno = leadNote.RecNo;
                        item.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        _ctx.Leadnotesattachments.Add(item);
                        _ctx.SaveChanges();

                    }
                }

            }

            return leadNote;

        }

        /// <summary>
        /// The note is saved first so that its RecNo is known before the attachments below are
        /// linked to it.
        /// </summary>
        public Leadnote CreateLeadNotes(Leadnote leadNote)
        {
            leadNote.CreationDate = LocalDateTime.FromDateTime(DateTime.Now);

            _ctx.Leadnotes.Add(leadNote);
            _ctx.SaveChanges();


            if (leadNote.leadNotesAttachmentList != null && leadNote.leadNotesAttachmentList.Count > 0)
            {
                foreach (var item in leadNote.leadNotesAttachmentList)
                {
                    if (!string.IsNullOrEmpty(item.Filename))
                    {
                        item.Leadrecno = leadNote.LeadRecNo;
                        item.Leadnotesrecno = leadNote.RecNo;
                        item.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        _ctx.Leadnotesattachments.Add(item);
                        _ctx.SaveChanges();

                    }
                }

            }

            return leadNote;

        }

        /// <summary>
        /// The {0} and {1} placeholders are sent as database parameters, with {0} filled from recNo
        /// and {1} from notesOrderBy; the value is stored as given, without the ASC or DESC check
        /// used when notes are read.
        /// </summary>
        public void ChangeNotesOrderByLeadRecNo(long recNo, string notesOrderBy)
        {
            string updateQuery = "UPDATE Lead SET notesOrderBy={1} WHERE rec_No={0}";
            _ctx.Database.ExecuteSqlRaw(updateQuery, recNo, notesOrderBy);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Unlike GetViewByRecNo, the lead stays tracked, so changes made to it are written by the
        /// context's next SaveChanges.
        /// </summary>
        public Lead GetByRecNo(long? recNo)
        {
            return _ctx.Leads.FirstOrDefault(x => x.Recno == recNo);
        }

        public void onConvertedToProspect(long recNo)
        {
            string updateQuery = $"UPDATE Lead SET isConvertedToProspect=1 WHERE recNo={recNo}";
            _ctx.Database.ExecuteSqlRaw(updateQuery);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// The customerCode string is passed as the {0} parameter and compared with the
        /// CustomerrecNo column.
        /// </summary>
        public List<Lead> GetListByCustomerRecNo(string customerCode)
        {
            var sql = "SELECT * FROM Lead WHERE CustomerrecNo={0}";

            var result = _ctx.Leads.FromSqlRaw(sql, customerCode).ToList();

            return result;
        }

        /// <summary>
        /// Returns only the requested page of timeline entries; the count computed here is not
        /// returned.
        /// </summary>
        public List<Crmtimelinelog> GetLeadTimeLineByLeadRecNo(CrmtimelinelogListHelper listHelper)
        {
            var q = GetQueryCriterion1(listHelper);
            var count = q.Count();

            return q.ToPageList(listHelper.pageNumber, listHelper.pageSize);

        }


        public Leadnote GetLeadNoteByRecNo(long recNo)
        {
            return _ctx.Leadnotes.AsNoTracking().FirstOrDefault(x => x.RecNo == recNo);
        }

        /// <summary>
        /// Removes the note row first and then every attachment row linked to it through
        /// leadnotesrecno.
        /// </summary>
        public void DeleteLeadNoteByrecNo(long recNo)
        {

            string deleteQuery = $"DELETE FROM LeadNote WHERE rec_no={recNo}";
            _ctx.Database.ExecuteSqlRaw(deleteQuery);
            _ctx.SaveChanges();

            var deleteLeadNoteQuery = $"DELETE FROM LeadNotesAttachment WHERE leadnotesrecno={recNo}";
            _ctx.Database.ExecuteSqlRaw(deleteLeadNoteQuery);
            _ctx.SaveChanges();


        }

        /// <summary>
        /// Sets salesRepRecNo from leadOwnerRecNo, which is passed as parameter {1}.
        /// </summary>
        public void onChangeLeadOwner(long recNo, string leadOwnerRecNo)
        {
            string updateQuery = "UPDATE Lead SET salesRepRecNo={1} WHERE recNo={0}";
            _ctx.Database.ExecuteSqlRaw(updateQuery, recNo, leadOwnerRecNo);
            _ctx.SaveChanges();
        }

        public void onChangeStage(long recNo, string leadStage)
        {
            string updateQuery = "UPDATE Lead SET leadStage={1} WHERE recNo={0}";
            _ctx.Database.ExecuteSqlRaw(updateQuery, recNo, leadStage);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Sets the converted flag and the lead status in a single UPDATE statement.
        /// </summary>
        public void onConvertedToCustomer(long recNo)
        {
            string updateQuery = $"UPDATE Lead SET isConvertedToCustomer=1, leadStatus=4 WHERE recNo={recNo}";
            _ctx.Database.ExecuteSqlRaw(updateQuery);
            _ctx.SaveChanges();
        }

        public void CreateLeadAssignLog(Leadassignlog leadAssignLog)
        {
            _ctx.Leadassignlogs.Add(leadAssignLog);
            _ctx.SaveChanges();
        }

        public void CreateLeadChangeLog(Leadchangelog leadChangeLog)
        {
            _ctx.Leadchangelogs.Add(leadChangeLog);
            _ctx.SaveChanges();
        }

        #endregion

        #region processdata    
        public Lead Create(Lead lead)
        {
            // Because the defaults and the save run inside one transaction, any exception rolls it
            // back and is rethrown as ErrorMessageException carrying only the original message.
            using (var dbContextTransaction = _ctx.Database.BeginTransaction())
            {
                try
                {


                    lead.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                    lead.Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now);
                    // Empty probability and stage become "-", and an empty notes order becomes
                    // "DESC", so these columns are never saved empty.
                    lead.Probilitytoconvert = string.IsNullOrEmpty(lead.Probilitytoconvert)?"-": lead.Probilitytoconvert;
                    lead.Leadstage = string.IsNullOrEmpty(lead.Leadstage) ? "-" : lead.Leadstage;
                    lead.Notesorderby = string.IsNullOrEmpty(lead.Notesorderby) ? "DESC" : lead.Notesorderby;

                    _ctx.Leads.Add(lead);
                    _ctx.SaveChanges();

                    

                    dbContextTransaction.Commit();
                }
                catch (Exception e)
                {
                    dbContextTransaction.Rollback();
                    throw new ErrorMessageException($"Problem while creating lead. Error: {e.Message}");
                }
            }

            return lead;
        }

        /// <summary>
        /// Overwrites the whole lead as given, so every field the caller leaves unset is written as
        /// it is; only Lastupdateddate is refreshed, and Creationdate is kept from the incoming
        /// object.
        /// </summary>
        public Lead Update(Lead lead)
        {
            using (var dbContextTransaction = _ctx.Database.BeginTransaction())
            {
                try
                {


                    lead.Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now);
                    lead.Probilitytoconvert = string.IsNullOrEmpty(lead.Probilitytoconvert) ? "-" : lead.Probilitytoconvert;
                    lead.Leadstage = string.IsNullOrEmpty(lead.Leadstage) ? "-" : lead.Leadstage;
                    lead.Notesorderby = string.IsNullOrEmpty(lead.Notesorderby) ? "DESC" : lead.Notesorderby;

                    _ctx.Leads.Update(lead);
                    _ctx.SaveChanges();

                    
                    dbContextTransaction.Commit();
                }
                catch (Exception e)
                {
                    dbContextTransaction.Rollback();
                    throw new ErrorMessageException($"Problem while Updating lead  . Error: {e.Message}");
                }
            }

            return lead;
        }

        #endregion


        #region internalMethod
        /// <summary>
        /// All filters are joined with AND. For example, salesRepRecNo 5 together with companyName
        /// "Ac" returns only that rep's leads whose company name starts with "Ac".
        /// </summary>
        private IQueryable<Lead> GetQueryCriterion(LeadListHelper listHelper) 
        {
            var q = _ctx.Leads.AsQueryable<Lead>();
                
         var predicate = PredicateBuilder.True<Lead>();

            if (listHelper.recNo.HasValue)
            {
                q = q.Where(x => x.Recno == listHelper.recNo);
            }

            if (listHelper.salesRepRecNo != null)
            {
                q = q.Where(x => x.Salesreprecno == listHelper.salesRepRecNo);
            }

            if (!string.IsNullOrEmpty(listHelper.companyName))
            {
                q = q.Where(x => x.Companyname.StartsWith(listHelper.companyName));
            }

            if (!string.IsNullOrEmpty(listHelper.custCode))
            {
                q = q.Where(x => x.CustCode.Equals(listHelper.custCode));
            }

            // A quick search matches when the company name equals the text in any case, the last
            // name starts with it in any case, or the first name or email contains it.
            if (!string.IsNullOrEmpty(listHelper.quickSearch))
            {
                predicate = predicate.And(p =>  p.Companyname.ToLower().Equals(listHelper.quickSearch.ToLower())
                                    || p.Lastname.ToLower().StartsWith(listHelper.quickSearch.ToLower())
                                    || p.Firstname.Contains(listHelper.quickSearch)
                                    || p.Email.Contains(listHelper.quickSearch));
            }

            // Sorting uses the property named in orderByParam and falls back to recNo when none is
            // given.
            q = q.Where(predicate).OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);

            return q;
        }

        /// <summary>
        /// Always limited to the given LeadRecNo; a recNo of 0 means no single-note filter.
        /// </summary>
        private IQueryable<Leadnote> GetQueryCriterion11(LeadnoteListHelper listHelper)
        {
            var q = _ctx.Leadnotes.AsQueryable<Leadnote>();

            var predicate = PredicateBuilder.True<Leadnote>();

            if (listHelper.recNo != 0)
            {
                q = q.Where(x => x.RecNo == listHelper.recNo);
            }

            q = q.Where(x=> x.LeadRecNo==listHelper.LeadRecNo);

            q = q.Where(predicate).OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);

            return q;
        }

        /// <summary>
        /// When masterRecNo is null or not positive, no filter is applied and the whole timeline
        /// table is returned in sorted order; otherwise only entries for that master record with
        /// record type 3 are kept.
        /// </summary>
        private IQueryable<Crmtimelinelog> GetQueryCriterion1(CrmtimelinelogListHelper listHelper)
        {

            var q = _ctx.Crmtimelinelogs.AsQueryable<Crmtimelinelog>();

            var predicate = PredicateBuilder.True<Crmtimelinelog>();

            if (listHelper.masterRecNo != null && listHelper.masterRecNo > 0)
            {
                q = q.Where(x => x.Masterrecno == listHelper.masterRecNo && x.Recordtype == 3);
            }


            q = q.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);

            return q;
        }

        #endregion

        #region new region method

        /// <summary>
        /// Same query as GetLeadTimeLineByLeadRecNo, but it also returns the total match count in a
        /// grid envelope.
        /// </summary>
        public CrmtimelinelogGridListEnvelope GetLeadTimeLineByLeadRecNo1(CrmtimelinelogListHelper listHelper)
        {
            var q = GetQueryCriterion1(listHelper);
            var count = q.Count();

            var result = q.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            return new CrmtimelinelogGridListEnvelope(count, result);
        }


        /// <summary>
        /// Same as GetLeadNotesListByRecNo without the activity filter, so it always returns every
        /// note of the lead.
        /// </summary>
        public List<Leadnote> GetLeadNotesListByRecNo1(long leadRecNo, string orderBy)
        {
            if (string.IsNullOrEmpty(orderBy) || orderBy == "undefined"
                || !(orderBy.Equals("ASC", StringComparison.OrdinalIgnoreCase) || orderBy.Equals("DESC", StringComparison.OrdinalIgnoreCase)))
            {
                orderBy = "DESC";
            }

            string sqlWhere = $"lead_Rec_No={leadRecNo} order by rec_no {orderBy}";

            var leadNotes = _ctx.Leadnotes.FromSqlRaw($"SELECT * FROM LeadNote WHERE {sqlWhere}")
                .ToList();

            return leadNotes;
        }

        /// <summary>
        /// Fills the display fields of each note on the current page after the count and paging are
        /// done.
        /// </summary>
        public LeadnoteListEnvelope GetLeadNotesList(LeadnoteListHelper listHelper)
        {
            var q = GetQueryCriterion11(listHelper);
            var count = q.Count();

            List<Leadnote> leadNotesList = q.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            // All users are loaded once and then searched in memory for each note, which avoids
            // one query per note.
            var userList = _ctx.Igxxuseres.ToList();

            if (leadNotesList != null && leadNotesList.Count > 0)
            {
                foreach (var leadNote in leadNotesList)
                {
                    // createdName is set only when a user with the matching CreatedByUserId is
                    // found; otherwise it keeps the value it already had.
                    var user = userList.Where(x => x.UserId == leadNote.CreatedByUserId).FirstOrDefault();

                    if(user != null)
                    {
                        leadNote.createdName = user.UserName;
                    }
                    leadNote.avatarInitialCreated = "AV";
                    leadNote.avatarInitialModified = "AV";

                    // viewNote keeps the text as stored, while Note has every "<Br>" replaced by a
                    // newline; the match is case-sensitive, so "<br>" is left as it is.
                    leadNote.viewNote = leadNote.Note;
                     leadNote.Note = leadNote.Note.Replace("<Br>", "\n");
                }
            }

            return new LeadnoteListEnvelope(count, leadNotesList);
        }
    }
    #endregion
}
