/*
 * Business-layer service for deals. Reads pass through to repositories and often fill display
 * fields from other lookups. Writes wrap repository calls in a transaction on the shared _ctx and
 * add timeline log entries. Saving a deal always starts at Create, which hands existing records to
 * Update. Both write the deal, a stage row and possibly a timeline entry in one transaction. Notes
 * and attachments are saved without a transaction of their own, and a timeline entry is written
 * only when there is change text to log.
 */
using System.Collections;
using System.Net;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using DAOTeir.ListEnvelopes;
using BusinessTeir.Framework.Utils;
using NodaTime;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// Holds only the signed-in user's privilege set at construction. All data access goes through
    /// the repository getters and the _ctx database context used for transactions.
    /// </summary>
    public class DealManager : RootManager
    {
        ///////////////////////CONSTRUCTOR/////////////////////////////////
        public DealManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            this._signedInUserPrivilege = signedInUserPrivilege;
        }
        ///////////////////////GRID PAGE/////////////////////////////////
        public DealGridListEnvelope GetGridListEnvelope(DealListHelper listHelper)
        {
            // The grid, list and lead-filtered list reads pass the list helper to the deal
            // repository unchanged.
            return this.GetDealRepository().GetGridListEnvelope(listHelper);
        }
        public IList<Deal> GetList(DealListHelper listHelper)
        {
            return this.GetDealRepository().GetList(listHelper);
        }
        public List<Deal> GetListByLeadRecNo(DealListHelper listHelper)
        {
            return this.GetDealRepository().GetListByLeadRecNo(listHelper);
        }
        public Deal GetViewByRecNo(long recNo)
        {
            // Loads the deal view, then fills display-only fields from three other lookups. Each
            // field is set only when its lookup finds a row, so a missing contact, customer or
            // owner leaves those fields as loaded.
            Deal deal = this.GetDealRepository().GetViewByRecNo(recNo);
            // A null deal skips all lookups and is returned as null.
            if (deal != null)
            {
                Contact? contact = this.GetContactRepository().GetByRecNo(deal.Contactrecno);
                if (contact != null)
                {
                    deal.contactEmail = contact.Email;
                    deal.contactPhone = contact.Phone;
                    deal.contactMoblie = contact.Mobile;
                    deal.contactName = contact.name;
                }
                // The customer record is looked up by the deal's CustCode and supplies the
                // business name.
                Strcustr? strcust = this.GetStrCustrRepository().Get(deal.CustCode);
                if (strcust != null)
                {
                    deal.customerName = strcust.BusName;
                }

                // The owner number is turned into a string key, so a null Dealownerrecno passes
                // null to Get.
                Itgslspr? itgslSpr = this.GetItgslSprRepository().Get(deal.Dealownerrecno?.ToString());
                if (itgslSpr != null)
                {
                    deal.dealOwnerName = itgslSpr.SmanName;
                }
            }
            return deal;
        }

        public Deal GetDealWithActiviesListByDealRecNo(long recNo)
        {
            // Loads the deal view and attaches the activity list fetched with this same record
            // number through the lead-number query. A null list leaves crmActivityList as loaded.
            Deal deal = this.GetDealRepository().GetViewByRecNo(recNo);
            List<Crmactivity> crmActivityList = this.GetCrmActivityRepository().GetCrmActivityListByLeadRecNo(recNo);
            if (crmActivityList!=null)
            {
                deal.crmActivityList = crmActivityList;
            }
            return deal;
        }
        ///////////////////////EDIT PAGE/////////////////////////////////
        public Deal? GetByRecNo(long recNo)
        {
            return this.GetDealRepository().GetByRecNo(recNo);
        }
        ///////////////////////SAVE/////////////////////////////////
        public void Create(Deal deal)
        {
            // The posted closingDateFormatted becomes the LocalDateTime closing date, and the
            // initial probability is set from the current one. Both happen on the incoming object
            // before branching, for new and existing deals alike.
            deal.Closingdate = LocalDateTime.FromDateTime(deal.closingDateFormatted);
            deal.Initialprobabilitypercentage = deal.Probabilitypercentage;
            // A positive record number means the deal already exists, so the whole save is handed
            // to Update, which opens its own transaction.
            if (deal.Recno > 0)
            {
                Update(deal);
            }
            else
            {
                // The deal row, timeline entry and first stage row are written in one transaction,
                // so a failure in any of them rolls back all three.
                using (var transaction = _ctx.Database.BeginTransaction())
                {
                    try
                    {
                        // Creator and modifier numbers are set to 0 before the insert.
                        deal.Createdbyrecno = 0;
                        deal.Modifiedbyrecno = 0;
                        // The returned deal1 carries the record number assigned on insert, which
                        // keys both the log entry and the stage row.
                        Deal deal1 = this.GetDealRepository().Create(deal);

                        //CURRENT ACTIVITY LOG
                        {
                            string Summary = "Deal Created";                            
                            string? remarks = null;

                            // The creation entry uses recordType 1 with activityType 1. Update
                            // uses the same recordType with activityType 2.
                            this.GetCrmTimeLineLogRepository().OnSavecrmactivityLog(masterRecNo:(long)deal1.Recno, executiveId:null,subMasterRecNo:0,
                                 activityId: null, recordType:1, activityType:1, summary:Summary, activityRecNo:0, remarks: remarks);
                        }

                        // The first stage row copies stage, amount, probability and closing date
                        // from the deal, with a stage duration of 0.
                        Dealstage dealStage = new Dealstage
                        {
                            Recno = 0,
                            Dealrecno = (long)deal1.Recno,
                            Stage = deal.Stage,
                            Amount = deal.Amount,
                            Probabilitypercentage = deal.Probabilitypercentage,
                            Closingdate = deal.Closingdate,
                            Stageduration = 0,
                            Createdbyrecno = deal.Createdbyrecno,
                            Creationdate = deal.Creationdate,
                            Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now),
                            Modifiedbyrecno = deal.Modifiedbyrecno
                        };
                        this.GetDealStageRepository().Create(dealStage);
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // On failure the transaction is rolled back and a new Exception is thrown
                        // whose message holds the inner stack trace text.
                        transaction.Rollback();
                        throw new Exception("Problem while creating deal it's dependents in DB: " + ex.StackTrace);
                    }
                }
            }
        }
        public void Update(Deal deal)
        {
            // Compares the incoming deal with the stored view, logs the differences, copies edited
            // fields onto the stored entity and writes a new stage row, all in one transaction.
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    Deal? dealDB = this.GetDealRepository().GetViewByRecNo(deal.Recno);
                    // From here on the incoming deal's record number is 0; the stage delete and
                    // new stage row below take the stored deal's number.
                    deal.Recno = 0;
                    deal.Modifiedbyrecno = 0;
                    
                    //CURRENT ACTIVITY LOG
                    {
                        string? remarks = null;
                        if (dealDB != null)
                        {
                            // Each changed field adds one line to remarks: the first sets it and
                            // later ones are joined with <br/>. Example: a name change A to B plus
                            // amount 100 to 150 gives "Deal Name was updated from <b>A</b> to
                            // <b>B</b><br/>Amount was updated from <b>100</b> to <b>150</b>".
                            if (dealDB.Dealname != deal.Dealname)
                            {
                                remarks = remarks == null ? "Deal Name was updated from <b>" + WebUtility.HtmlEncode(dealDB.Dealname) + "</b> to <b>" + WebUtility.HtmlEncode(deal.Dealname) + "</b>" : remarks + "<br/>Deal Name was updated from <b>" + WebUtility.HtmlEncode(dealDB.Dealname) + "</b> to <b>" + WebUtility.HtmlEncode(deal.Dealname) + "</b>";
                            }
                            // Numeric and date values are concatenated without HTML encoding. Text
                            // values go through WebUtility.HtmlEncode.
                            if (dealDB.Amount != deal.Amount)
                            {
                                remarks = remarks == null ? "Amount was updated from <b>" + dealDB.Amount + "</b> to <b>" + deal.Amount + "</b>" : remarks + "<br/>Amount was updated from <b>" + dealDB.Amount + "</b> to <b>" + deal.Amount + "</b>";
                            }
                            if (dealDB.Probabilitypercentage != deal.Probabilitypercentage)
                            {
                                remarks = remarks == null ? "Probability (%) was updated from <b>" + dealDB.Probabilitypercentage + "</b> to <b>" + deal.Probabilitypercentage + "</b>" : remarks + "<br/>Probability (%) was updated from <b>" + dealDB.Probabilitypercentage + "</b> to <b>" + deal.Probabilitypercentage + "</b>";
                            }
                            if (dealDB.Expectedrevenue != deal.Expectedrevenue)
                            {
                                remarks = remarks == null ? "Expected Revenue was updated from <b>" + dealDB.Expectedrevenue + "</b> to <b>" + deal.Expectedrevenue + "</b>" : remarks + "<br/>Expected Revenue was updated from <b>" + dealDB.Expectedrevenue + "</b> to <b>" + deal.Expectedrevenue + "</b>";
                            }
                            // Owner, account and contact are compared by their display-name
                            // fields, not by their record numbers.
                            if (dealDB.dealOwnerName != deal.dealOwnerName)
                            {
                                remarks = remarks == null ? "Deal Owner was updated from <b>" + WebUtility.HtmlEncode(dealDB.dealOwnerName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.dealOwnerName) + "</b>" : remarks + "<br/>Deal Owner was updated from <b>" + WebUtility.HtmlEncode(dealDB.dealOwnerName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.dealOwnerName) + "</b>";
                            }
                            if (dealDB.Closingdate != deal.Closingdate)
                            {
                                remarks = remarks == null ? "Closing Date was updated from <b>" + dealDB.Closingdate + "</b> to <b>" + deal.Closingdate + "</b>" : remarks + "<br/>Closing Date was updated from <b>" + dealDB.Closingdate + "</b> to <b>" + deal.Closingdate + "</b>";
                            }
                            if (dealDB.customerName != deal.customerName)
                            {
                                remarks = remarks == null ? "Account Name was updated from <b>" + WebUtility.HtmlEncode(dealDB.customerName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.customerName) + "</b>" : remarks + "<br/>Account Name was updated from <b>" + WebUtility.HtmlEncode(dealDB.customerName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.customerName) + "</b>";
                            }

                            if (dealDB.contactName != deal.contactName)
                            {
                                remarks = remarks == null ? "Contact Name was updated from <b>" + WebUtility.HtmlEncode(dealDB.contactName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.contactName) + "</b>" : remarks + "<br/>Contact Name was updated from <b>" + WebUtility.HtmlEncode(dealDB.contactName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.contactName) + "</b>";
                            }
                            if (dealDB.Nextstep != deal.Nextstep)
                            {
                                remarks = remarks == null ? "Next Step was updated from <b>" + WebUtility.HtmlEncode(dealDB.Nextstep) + "</b> to <b>" + WebUtility.HtmlEncode(deal.Nextstep) + "</b>" : remarks + "<br/>Next Step was updated from <b>" + WebUtility.HtmlEncode(dealDB.Nextstep) + "</b> to <b>" + WebUtility.HtmlEncode(deal.Nextstep) + "</b>";
                            }
                            // Stage, source and status are compared by code but logged using the
                            // name fields of both objects.
                            if (dealDB.Stage != deal.Stage)
                            {
                                remarks = remarks == null ? "Stage was updated from <b>" + WebUtility.HtmlEncode(dealDB.stageName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.stageName) + "</b>" : remarks + "<br/>Stage was updated from <b>" + WebUtility.HtmlEncode(dealDB.stageName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.stageName) + "</b>";
                            }
                            if (dealDB.Dealsource != deal.Dealsource)
                            {
                                remarks = remarks == null ? "Deal Source was updated from <b>" + WebUtility.HtmlEncode(dealDB.dealSourceName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.dealSourceName) + "</b>" : remarks + "<br/>Deal Source was updated from <b>" + WebUtility.HtmlEncode(dealDB.dealSourceName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.dealSourceName) + "</b>";
                            }
                            if (dealDB.Dealstatus != deal.Dealstatus)
                            {
                                remarks = remarks == null ? "Deal Status was updated from <b>" + WebUtility.HtmlEncode(dealDB.dealStatusName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.dealStatusName) + "</b>" : remarks + "<br/>Deal Status was updated from <b>" + WebUtility.HtmlEncode(dealDB.dealStatusName) + "</b> to <b>" + WebUtility.HtmlEncode(deal.dealStatusName) + "</b>";
                            }
                            // The update entry (recordType 1, activityType 2) is written only when
                            // at least one compared field changed.
                            if (remarks != null)
                            {
                                this.GetCrmTimeLineLogRepository().OnSavecrmactivityLog(masterRecNo: (long)dealDB.Recno, executiveId: null, subMasterRecNo: 0,
                                                     activityId: null, recordType: 1, activityType: 2, summary: "Deal Updated", activityRecNo: 0, remarks: remarks);
                            }
                        }
                    }

                    // Only these fields are copied onto the stored entity. Fields not listed, such
                    // as creation data and Initialprobabilitypercentage, keep their stored values.
                    dealDB.Dealname = deal.Dealname;
                    dealDB.Relatedto = deal.Relatedto;
                    dealDB.CustCode = deal.CustCode;
                    dealDB.Leadrecno = deal.Leadrecno;
                    dealDB.Contactrecno = deal.Contactrecno;
                    dealDB.Amount = deal.Amount;
                    dealDB.Probabilitypercentage = deal.Probabilitypercentage;
                    dealDB.Grossprofit = deal.Grossprofit;
                    dealDB.Dealownerrecno = deal.Dealownerrecno;
                    dealDB.Closingdate = deal.Closingdate;
                    dealDB.Nextstep = deal.Nextstep;
                    dealDB.Stage = deal.Stage;
                    dealDB.Dealsource = deal.Dealsource;
                    dealDB.Dealstatus = deal.Dealstatus;
                    dealDB.Description = deal.Description;

                    // The stored deal is saved after the change log is built, so the comparisons
                    // above run against the stored values.
                    this.GetDealRepository().Update(dealDB);

                    // DeleteSatge is called with the deal's number before one new stage row is
                    // built from the incoming values.
                    this.GetDealStageRepository().DeleteSatge(dealDB.Recno);
                    // Creator, creation date and modifier come from the incoming deal, whose
                    // modifier was set to 0 above.
                    Dealstage dealStage = new Dealstage
                    {
                        Recno = 0,
                        Dealrecno = (long)dealDB.Recno,
                        Stage = deal.Stage,
                        Amount = deal.Amount,
                        Probabilitypercentage = deal.Probabilitypercentage,
                        Closingdate = deal.Closingdate,
                        Stageduration = 0,
                        Createdbyrecno = deal.Createdbyrecno,
                        Creationdate = deal.Creationdate,
                        Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now),
                        Modifiedbyrecno = deal.Modifiedbyrecno
                    };
                    this.GetDealStageRepository().Create(dealStage);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Rolls back everything written in this transaction, including the log entry,
                    // and rethrows with the inner stack trace text.
                    transaction.Rollback();
                    throw new Exception("Problem while updating deal it's dependents in DB: " + ex.StackTrace);
                }
            }
        }
        public void DealDeleteByDealRecNos(string dealSelectedRecNos)
        {
            // The selected record numbers arrive as one string and are passed unchanged to the
            // repository inside a transaction. On failure it rolls back and rethrows.
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    this.GetDealRepository().DealDeleteByDealRecNos(dealSelectedRecNos);                    
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new Exception("Problem while Delete deal By it's dependents in DB: " + ex.StackTrace);
                }
            }
        }
        public void DealMassUpdateByDealRecNos(string dealSelectedRecNos, string selectedFieldName, string selectedFieldValue)//FOR MASS UPDATE
        {
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    // The leading 0, field name and value are passed to the repository as given,
                    // inside a transaction that rolls back on failure.
                    this.GetDealRepository().DealMassUpdateByDealRecNos(0, dealSelectedRecNos, selectedFieldName, selectedFieldValue);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new Exception("Problem while Delete deal By it's dependents in DB: " + ex.StackTrace);
                }
            }
        }
        public List<Dealnote> GetDealNotesList(long dealRecNo, long activityRecNo, string orderBy)
        {
            // Notes and all attachments of the deal are fetched up front, and attachments are
            // matched to notes in memory by Dealnotesrecno.
            List<Dealnote>? dealNotesList = this.GetDealNotesRepository().GetDealNotesListByDealRecNo(dealRecNo, activityRecNo, orderBy);
            List<Dealnotesattachment>? dealNotesAttachmentList = this.GetDealNotesRepository().GetDealNotesAttachmentListByDealRecNo(dealRecNo);
            // A null or empty note list is returned as it came, without enrichment.
            if (dealNotesList != null && dealNotesList.Count > 0)
            {
                List<Dealnote> dealNoteActivitySelectedList = dealNotesList.Where(x => x.Activityrecno > 0).ToList();
                // Activity numbers of linked notes become one comma-separated string for a single
                // activity query. For example, notes linked to 12 and 15 give "12, 15"; with none
                // linked it stays "0".
                string activityRecNoList = "0";
                if (dealNoteActivitySelectedList != null && dealNoteActivitySelectedList.Count > 0)
                {
                    activityRecNoList = string.Join(", ", dealNoteActivitySelectedList.Select(p => p.Activityrecno));
                }
                List<Crmactivity>? crmActivityList = this.GetCrmActivityRepository().GetCrmActivityListBySelectedRecNo(activityRecNoList);
                foreach (Dealnote dealNotes in dealNotesList)
                {
                    #region ACTIVITY BY
                    if (dealNotes.Activityrecno > 0)
                    {
                        Crmactivity? crmActivity = crmActivityList.Where(x => x.Recno == dealNotes.Activityrecno).FirstOrDefault();
                        if (crmActivity != null)
                        {
                            dealNotes.crmActivitySubject = crmActivity.Subject;
                            dealNotes.crmActivityPriority = crmActivity.Priority;
                            dealNotes.crmActivityStatus = crmActivity.Status;
                            dealNotes.crmActivityTaskOwmner = crmActivity.createdByName;
                            // The related name is the deal's name when the activity's Relatedto is
                            // 1, otherwise the customer name.
                            dealNotes.crmActivityRelatedName = crmActivity.Relatedto == 1 ? crmActivity.dealByName : crmActivity.customerName;
                        }
                    }
                    #endregion
                    #region NOTES CREATED BY AND MODIFIED BY
                    // Creator and modifier display fields are reset to empty strings for every
                    // note.
                    dealNotes.createdName = "";
                    dealNotes.avatarInitialCreated = "";
                    dealNotes.modifiedByName = "";
                    dealNotes.avatarInitialModified = "";
                    #endregion
                    //ADD ATTACHMENT
                    if (dealNotes.Activityrecno > 0)
                    {
                        dealNotes.dealNotesAttachmentList = dealNotesAttachmentList.Where(x => x.Dealnotesrecno == dealNotes.Recno).ToList() != null && dealNotesAttachmentList.Where(x => x.Dealnotesrecno == dealNotes.Recno).ToList().Count > 0 ? dealNotesAttachmentList.Where(x => x.Dealnotesrecno == dealNotes.Recno).ToList() : new List<Dealnotesattachment>();
                    }
                    // When the deal has attachments, each note receives those whose Dealnotesrecno
                    // equals its Recno, or a new empty list when none match.
                    if (dealNotesAttachmentList != null && dealNotesAttachmentList.Count > 0)
                    {
                        dealNotes.dealNotesAttachmentList = dealNotesAttachmentList.Where(x => x.Dealnotesrecno == dealNotes.Recno).ToList() != null && dealNotesAttachmentList.Where(x => x.Dealnotesrecno == dealNotes.Recno).ToList().Count > 0 ? dealNotesAttachmentList.Where(x => x.Dealnotesrecno == dealNotes.Recno).ToList() : new List<Dealnotesattachment>();
                    }
                }
            }
            return dealNotesList;
        }
        public void SaveDealNotes(Dealnote dealNotes)
        {
            // Stamps the update time and a modifier of 0, then keeps the activity number, note
            // number and activity subject for the log entry.
            dealNotes.Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now);
            dealNotes.Modifiedbyrecno = 0;

            long activityRecNo = dealNotes.Activityrecno;
            long noteRecNo = dealNotes.Recno;
            string? crmActivitySubject = dealNotes.crmActivitySubject;
            //for log
            int recordType = 2;
            int activityType = 1;
            string Summary = "Note added";
            string? Remarks = null;
            // A positive Recno edits an existing note and switches the log to activityType 2,
            // "Note updated".
            if (dealNotes.Recno > 0)
            {
                Dealnote? dealNotesDB = this.GetDealNotesRepository().GetByRecNo(dealNotes.Recno);
                activityType = 2;
                Summary = "Note updated";
                if (dealNotesDB != null)
                {
                    // Only a change from a non-empty stored value is logged, and the log holds the
                    // new text, not the old. For example, title A changed to B logs "B"; a title
                    // added where none was stored is not logged.
                    if (!string.IsNullOrEmpty(dealNotesDB.Title) && dealNotesDB.Title != dealNotes.Title)
                    {
                        Remarks = string.IsNullOrEmpty(Remarks) ? WebUtility.HtmlEncode(dealNotes.Title) : Remarks + "<br/>" + WebUtility.HtmlEncode(dealNotes.Title);
                    }
                    if (!string.IsNullOrEmpty(dealNotesDB.Note) && dealNotesDB.Note != dealNotes.Note)
                    {
                        Remarks = string.IsNullOrEmpty(Remarks) ? WebUtility.HtmlEncode(dealNotes.Note) : Remarks + "<br/>" + WebUtility.HtmlEncode(dealNotes.Note);
                    }

                    // The stored creation date is carried over onto the object passed to Update.
                    dealNotes.Creationdate = dealNotesDB.Creationdate;
                }
                this.GetDealNotesRepository().Update(dealNotes);
            }
            else
            {
                dealNotes.Createdbyrecno = 0;
                dealNotes.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                // After Create, the note's Recno is read back from the same object to serve as the
                // sub-record number in the log.
                this.GetDealNotesRepository().Create(dealNotes);
                //for log
                noteRecNo = dealNotes.Recno;
                // A new note logs its encoded title and note joined by <br/>, or just the note
                // when the title is empty.
                Remarks = string.IsNullOrEmpty(dealNotes.Title) ? WebUtility.HtmlEncode(dealNotes.Note) : WebUtility.HtmlEncode(dealNotes.Title) + "<br/>" + WebUtility.HtmlEncode(dealNotes.Note);
            }
            // Empty remarks, such as an edit with no logged change, write no timeline entry.
            if (!string.IsNullOrEmpty(Remarks))
            {
                // The note timeline entry is keyed by the activity record number, or by the deal's
                // when the note has no activity, with the note as sub-record.
                this.GetCrmTimeLineLogRepository().OnSavecrmactivityLog(masterRecNo:activityRecNo > 0 ? activityRecNo : dealNotes.Dealrecno, executiveId:null,subMasterRecNo:noteRecNo,
                     activityId: crmActivitySubject, recordType:recordType, activityType:activityType, summary: Summary, activityRecNo:0, remarks: Remarks);
            }
        }
        public void DeleteDealNoteByNoteRecNo(long noteRecNo)
        {
            // The note is read first so its deal and note numbers can be logged before the row is
            // deleted.
            Dealnote dealNote = this.GetDealNotesRepository().GetByRecNo(noteRecNo);

            long masterRecNo = dealNote.Dealrecno;
            long subMasterRecNo = dealNote.Recno;
            string? crmActivitySubject = dealNote.crmActivitySubject;//log
            int recordType = 5;
            int activityType = 12; // CRM_Note_Deleted
            string Summary = "Note deleted";
            string ? remarks = null;

            // The deletion entry uses the deal's number as master, while note saves prefer the
            // activity number.
            this.GetCrmTimeLineLogRepository().OnSavecrmactivityLog(masterRecNo: masterRecNo, executiveId: null, subMasterRecNo: subMasterRecNo,
                     activityId: crmActivitySubject, recordType: recordType, activityType: activityType, summary: Summary, activityRecNo: 0, remarks: remarks);

            this.GetDealNotesRepository().DeleteDealNoteByNoteRecNo(noteRecNo);
        }
        public void onChangeDealOwner(long recNo, string dealOwnerRecNo)
        {
            // Reads the stored deal and runs the owner change through the repository in one
            // transaction. A failure rolls back and is rethrown as a new Exception.
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    Deal? dealDB = this.GetDealRepository().GetViewByRecNo(recNo);

                    //LOG
                    {

                        string? remarks = null;
                        if (dealDB != null)
                        {
                            if (remarks != null)
                            {
                                long masterRecNo = dealDB.Recno;
                                string? executiveId = null;
                                long subMasterRecNo = 0;
                                string? activityId = null;
                                int recordType = 1;
                                int activityType = 2;
                                string Summary = "Deal Updated";
                                long activityRecNo = 0;                                
                                this.GetCrmTimeLineLogRepository().OnSavecrmactivityLog(masterRecNo, executiveId, subMasterRecNo,
                                         activityId, recordType, activityType, Summary, activityRecNo, remarks);
                            }
                        }
                    }

                    this.GetDealRepository().onChangeDealOwner(recNo, dealOwnerRecNo);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new Exception("Problem while change deal owner it's dependents in DB: " + ex.StackTrace);
                }
            }            
        }
        public void ChangeNotesOrderByByDealRecNo(long recNo, string notesOrderBy)
        {
            using (var transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    // The notes sort order for the deal is saved through the repository in its own
                    // transaction.
                    this.GetDealRepository().ChangeNotesOrderByByDealRecNo(recNo, notesOrderBy);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new Exception("Problem while Notes Order By it's dependents in DB: " + ex.StackTrace);
                }
            }
        }
        public List<Dealattachment> GetDealAttachmentList(long dealRecNo, long activityRecNo)
        {
            // Both numbers are passed unchanged to the attachment repository.
            return this.GetDealAttachmentRepository().GetAttachmentListByDealRecNo(dealRecNo, activityRecNo);
        }
        public void SaveDealAttachment(Dealattachment dealAttachment)
        {
            // The log fields are captured before saving. For a new attachment, subMasterRecNo is
            // replaced by the number returned from Create.
            long masterRecNo = dealAttachment.Dealrecno;
            string? executiveId = null;
            long subMasterRecNo = dealAttachment.Recno;
            string? activityId = null;
            int recordType = 6;
            int activityType = 1;
            string Summary = "Attachment added";
            string? Remarks = null;
            // Creator and creation date are set to 0 and now on both the insert and the update
            // path.
            dealAttachment.Createdbyrecno = 0;
            dealAttachment.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
            if (dealAttachment.Recno > 0)
            {
                Dealattachment? dealAttachmentDB = this.GetDealAttachmentRepository().GetByRecNo(dealAttachment.Recno);
                activityType = 2;
                Summary = "Attachment updated";
                if (dealAttachmentDB != null)
                {
                    // As with notes, only a change from a non-empty stored filename is logged, and
                    // the log shows the new name.
                    if (!string.IsNullOrEmpty(dealAttachmentDB.Filename) && dealAttachmentDB.Filename != dealAttachment.Filename)
                    {
                        Remarks = string.IsNullOrEmpty(Remarks) ? WebUtility.HtmlEncode(dealAttachment.Filename) : Remarks + "<br/>" + WebUtility.HtmlEncode(dealAttachment.Filename);
                    }
                }
                this.GetDealAttachmentRepository().Update(dealAttachment);
            }
            else
            {
                subMasterRecNo = this.GetDealAttachmentRepository().Create(dealAttachment).Recno;
                // A new attachment is logged with its encoded filename. Without a filename there
                // is no log entry.
                Remarks = string.IsNullOrEmpty(dealAttachment.Filename) ? null : WebUtility.HtmlEncode(dealAttachment.Filename);
            }
            if (!string.IsNullOrEmpty(Remarks))
            {
                this.GetCrmTimeLineLogRepository().OnSavecrmactivityLog(masterRecNo, executiveId, subMasterRecNo,
                         activityId, recordType, activityType, Summary, activityRecNo: 0, remarks: Remarks);
            }
        }
        public List<Crmtimelinelog> GetCrmTimeLineLogList(long masterRecNo,long subMasterRecNo,string recordTypeIn)
        {
            // Timeline entries are filtered by master and sub-master numbers and the recordTypeIn
            // string, all passed unchanged to the repository.
            List<Crmtimelinelog>? crmTimeLineLogList = this.GetCrmTimeLineLogRepository().GetCrmTimeLineLogListByDealRecNo(masterRecNo,subMasterRecNo,recordTypeIn);
            return crmTimeLineLogList;
        }
    }
}
