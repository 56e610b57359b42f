/*
 * Handles CRM leads on top of the lead repository. It lists leads and builds display models by
 * filling in names from customer, user and dropdown lookups. It also saves leads and notes and
 * records changes in the timeline, assign and change logs. Descriptions and notes are stored with
 * newlines turned into "<Br>", and GetViewByRecNo turns them back. Create hands existing leads to
 * Update, and both write an assign log only when the sales rep differs from salesRepOldRecNo.
 * onChangeStage joins a caller's open transaction or starts its own, and calls SaveLeadNotes while
 * that transaction is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessTeir.BusinessObjects;
using BusinessTeir.Framework.Utils;
using DAOTeir.CommonEnum;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTier.ListEnvelopes;
using DAOTier.ListHelpers;
using EntityModel.Models;
using NodaTime;

namespace BusinessTeir.BusinessObjects;
public class LeadManager : RootManager
{
    public LeadManager(SignedInUserPrivilege signedInUserPrivilege)
    {
        _signedInUserPrivilege = signedInUserPrivilege;
    }
    /// <summary>
    /// Passes the helper unchanged, without the user-level restriction that GetList applies.
    /// </summary>
    public LeadGridListEnvelope GetGridListEnvelope(LeadListHelper listHelper)
    {
        return GetLeadRepository().GetGridListEnvelope(listHelper);
    }
 
    public IList<Lead> GetList(LeadListHelper listHelper)
    {
        // For a plain user, salesRepRecNo is overwritten with "0" before listing, whatever the
        // caller set.
        if (_signedInUserPrivilege.isUser) { listHelper.salesRepRecNo = "0"; }
        return GetLeadRepository().GetList(listHelper);
    }

    public Lead GetViewByRecNo(long recNo)
    {

        // A missing lead yields a new empty Lead rather than null, so callers cannot detect
        // absence with a null check.
        Lead leadRec = GetLeadRepository().GetViewByRecNo(recNo);
        if (leadRec == null)
        {
            return new Lead();
        }
        else
        {
            Strcustr? ObjCustomer = GetStrCustrRepository().Get(leadRec.CustCode);
            if (ObjCustomer != null)
            {
                leadRec.customerName = ObjCustomer.BusName;
            }

            // Salesreprecno is turned into a string for the user lookup. When it is null, null is
            // passed.
            Igxxusere? SalesRepLogin = GetIgxxusereRepository().Get(leadRec.Salesreprecno?.ToString());
            if (SalesRepLogin != null)
            {
                leadRec.salesRepName = SalesRepLogin.UserName;
            }

            Crmdropdownlist industryobj = GetCrmDropdownListRepository().Get(leadRec.Industry);
            if (industryobj != null)
            {
                // An Industry of 1 leaves industryName unset even when a dropdown row is found.
                // GetLeadWithActiviesListByLeadRecNo likewise maps 1 to record 0.
                if(leadRec.Industry != 1)
                leadRec.industryName =industryobj.Label;
            }

            if (leadRec.Description != null)
            {
                leadRec.Description = leadRec.Description.Replace("<Br>", "\n");
            }
            return leadRec;
        }
    }

    public Lead GetLeadWithActiviesListByLeadRecNo(long recNo, long activitiesRecNo)
    {
        // The dropdown rows are loaded once. The source, stage, industry and probability labels
        // below are all matched against this one list by record number.
        List<Crmdropdownlist> crmDropdownList = GetCrmDropdownListRepository().GetDropdownValuesForLeadEntityBySupplierRecNo("true,false");
        Lead lead = GetLeadRepository().GetViewByRecNo((long)recNo);
        if (lead.Description != null)
        {
            lead.ViewDescription = lead.Description;
        }
        Igxxusere? objSalesRep = GetIgxxusereRepository().Get(lead.Salesreprecno?.ToString());
        if (objSalesRep != null)
        {
            lead.leadOwnerName = objSalesRep.UserName;
        }
        // The single activity activitiesRecNo of this lead is attached only when found.
        Crmactivity crmActivity = GetCrmActivityRepository().GetByRecNoAndLeadRecNo(activitiesRecNo, (long)recNo);
        if (crmActivity != null)
        {
            lead.crmActivities = crmActivity;
        }
        
        List<Crmactivity> crmactivitylist = GetCrmActivityRepository().GetCrmActivityListByLeadRecNo((long)recNo);
        if (crmactivitylist != null && crmactivitylist.Count > 0)
        {
            // Sorted by due date, so the next action is the first future one and the previous
            // action the last past one.
            crmactivitylist = crmactivitylist.OrderBy(x => x.Duedate).ToList();

            // With due dates yesterday, tomorrow and next week, futureObj is tomorrow's and
            // pastObj is yesterday's. An activity due exactly at the current moment matches
            // neither.
            Crmactivity? futureObj = crmactivitylist.Where(x => x.Duedate > LocalDateTime.FromDateTime(DateTime.Now)).FirstOrDefault();
            Crmactivity? pastObj = crmactivitylist.Where(x => x.Duedate < LocalDateTime.FromDateTime(DateTime.Now)).LastOrDefault();

            // Empty strings mean there is no future or no past activity. With an empty list, both
            // fields are left as they were.
            lead.nextActionedDate = futureObj == null ? "" : futureObj.Duedate.ToString();
            lead.prevActionedDate = pastObj == null ? "" : pastObj.Duedate.ToString();
        }
        // The full list is attached only when the specific activity was found, while the dates
        // above are set regardless.
        if (crmActivity != null)
        {
            lead.crmActivitiesList = crmactivitylist;
        }


       
        // Convert.ToInt64 throws on non-numeric text, so these values must hold digits. Leadstage
        // "-" and Industry 1 are mapped to record 0 instead. A value with no matching row gives an
        // empty label.
        Crmdropdownlist? sourceObj = crmDropdownList.Where(x => x.Recno == Convert.ToInt64(lead.Leadsource)).FirstOrDefault();
        Crmdropdownlist? stageObj = crmDropdownList.Where(x => x.Recno == (lead.Leadstage == "-" ? 0 : Convert.ToInt64(lead.Leadstage))).FirstOrDefault();
        Crmdropdownlist? industryObj = crmDropdownList.Where(x => x.Recno == (lead.Industry == 1? 0 : Convert.ToInt64(lead.Industry))).FirstOrDefault();
        Crmdropdownlist? probabilityObj = crmDropdownList.Where(x => x.Recno == Convert.ToInt64(lead.Rating)).FirstOrDefault();
        lead.sourceName = sourceObj != null ? sourceObj.Label : "";
        lead.stageName = stageObj != null ? stageObj.Label : "";
        lead.industryName = industryObj != null ? industryObj.Label : "";
        lead.probabilityName = probabilityObj != null ? probabilityObj.Label : "";
        return lead;
    }

    public Lead GetByRecNo(long recNo)
    {
        return GetLeadRepository().GetByRecNo((long)recNo);
    }

    public void Create(Lead lead)
    {

        // Newlines become "<Br>" for storage and are reversed in GetViewByRecNo; a null
        // Description stays null.
        lead.Description= lead.Description?.Replace("\n", "<Br>");

        // A positive Recno means the lead already exists, so it is updated. Otherwise it is
        // inserted.
        if (lead.Recno > 0)
        {
            Update(lead);
        }
        else
        {
            lead.Createdbyrecno = 0;
            lead.Modifiedbyrecno = 0;
            Lead leadRec= GetLeadRepository().Create(lead);
            CreateLeadAssignLog(leadRec);
            // The timeline entry uses the lead's own record number as both lead and parent, with
            // the title as its description.
            GetCrmTimeLineLogRepository().OnSavecrmactivityLog(lead.Recno, null, lead.Recno, null, (int)FunctionEnums.leadDetail, 2, "Lead Added", 0,lead.Title);
        }
    }
    public void Update(Lead lead)
    {
        // The stored lead is read first so its Creationdate is kept and an update cannot change
        // it. The timeline entry is then logged with the stored record number and the old title.
        Lead prevLead = GetLeadRepository().GetViewByRecNo(lead.Recno);
        lead.Lastupdateddate= LocalDateTime.FromDateTime(DateTime.Now);
        lead.Modifiedbyrecno= 0;
        lead.Creationdate = prevLead.Creationdate;
        GetLeadRepository().Update(lead);
        // CreateLeadAssignLog compares Salesreprecno with the salesRepOldRecNo carried on the
        // incoming lead.
        CreateLeadAssignLog(lead);
        GetCrmTimeLineLogRepository().OnSavecrmactivityLog(prevLead.Recno, null, prevLead.Recno, null, (int)FunctionEnums.leadDetail, 2, "Lead updated", 0, prevLead.Title);
    }
    public void  ChangeNotesOrderByDealRecNo(long recNo,string notesOrderBy)
    { 
        // This always begins its own transaction. A failure rolls back and rethrows a plain
        // Exception that carries only the inner stack trace.
        using (var dbContextTransaction = _ctx.Database.BeginTransaction())
        {
            try
            {
                GetLeadRepository().ChangeNotesOrderByLeadRecNo(recNo,notesOrderBy);

                 dbContextTransaction.Commit();
            }
            catch (Exception ex)
            {
                dbContextTransaction.Rollback();
                throw new Exception("Problem while Notes Order By it's dependents in DB: " + ex.StackTrace);
            }
        }
    }

    public LeadnoteListEnvelope GetLeadNotesListEnvelope(LeadnoteListHelper listHelper)
    {
        return GetLeadRepository().GetLeadNotesList(listHelper);
    }
    public void SaveLeadNotes(Leadnote leadNote)
    {
       
        // Creator and creation time are overwritten with the signed-in user and the current time,
        // for updates too. Note must be non-null or Replace throws.
        leadNote.CreatedByUserId = _signedInUserPrivilege.userId;
        leadNote.CreationDate = LocalDateTime.FromDateTime(DateTime.Now);
        leadNote.Note = leadNote.Note.Replace("\n", "<Br>");

        
        long leadRecNo = leadNote.LeadRecNo;
        string? source = null;
        long parentRecNo = leadNote.RecNo;
        string? parentSubject = leadNote.crmActivitySubject;
        int entityType = (int)FunctionEnums.leadDetail;
        int actionType = (int)ActionTypeEnums.create;
        string actionMsg = "Note added";
        string? description = null;
       

        // For an existing note, the description collects only the changed title and/or note text,
        // joined by "<br/>". Only a change away from a non-empty stored value counts. For example,
        // a title changed from "A" to "B" with the same note gives "B". If nothing counts, or no
        // stored note is found, description stays null and no timeline entry is written.
        if (leadNote.RecNo > 0)
        {
            // Existing notes are compared against the stored lead note of the same record number.
            Leadnote orgNote = GetLeadRepository().GetLeadNoteByRecNo((long)leadNote.RecNo);
            actionType = (int)ActionTypeEnums.update;
            actionMsg = "Note updated";
            if(orgNote!=null)
            {
                if (!string.IsNullOrEmpty(orgNote.Title) && orgNote.Title != leadNote.Title)
                {
                    description = string.IsNullOrEmpty(description) ? leadNote.Title :description + "<br/>"+ leadNote.Title;
                }
                if (!string.IsNullOrEmpty(orgNote.Note) && orgNote.Note != leadNote.Note)
                {
                    description = string.IsNullOrEmpty(description) ? leadNote.Note: description + "<br/>" + leadNote.Note;
                }
            }
            
            GetLeadRepository().UpdateLeadNotes(leadNote);
        }
        else
        {
            leadNote.CreationDate = LocalDateTime.FromDateTime(DateTime.Now);
            GetLeadRepository().CreateLeadNotes(leadNote);
            // parentRecNo is read again after CreateLeadNotes, so the log uses the RecNo the note
            // holds after the insert.
            parentRecNo = leadNote.RecNo;
            // A Title of "Call" and a Note of "Left message" give "Call<br/>Left message". An
            // empty title gives just the note.
            description = string.IsNullOrEmpty(leadNote.Title) ? leadNote.Note : leadNote.Title + "<br/>" + leadNote.Note;
        }

        if (!string.IsNullOrEmpty(description))
        {
            GetCrmTimeLineLogRepository().OnSavecrmactivityLog(leadRecNo, source, parentRecNo, parentSubject, entityType, actionType, actionMsg, 0, description);
        }
    }

    private void CreateLeadAssignLog(Lead lead)
    {
        // The log is built every time but saved only when the sales rep differs from
        // salesRepOldRecNo. Saving a lead with an unchanged owner therefore adds no assign log.
        Leadassignlog leadassignlog = new Leadassignlog
        {
            Leadrecno=lead.Recno,
            Mastercurrentrecno=lead.Salesreprecno,
            Status=(int)StatusEnums.Active,
            Type=(int)EntityTypeEnums.Lead
        };
        if (lead.Salesreprecno != lead.salesRepOldRecNo)
        {
            GetLeadRepository().CreateLeadAssignLog(leadassignlog);
        }
    }

    public void  onConvertedToProspect(long recNo)
    {
       Lead? lead= GetLeadRepository().GetByRecNo((long)recNo);
        GetLeadRepository().onConvertedToProspect(recNo);
    }
    public void onChangeLeadOwner(long recNo,string leadOwnerRecNo)
    {
        Lead? lead = GetLeadRepository().GetByRecNo((long)recNo);
        GetLeadRepository().onChangeLeadOwner(recNo, leadOwnerRecNo);
        // Setting salesRepOldRecNo to "0" makes CreateLeadAssignLog see a difference unless the
        // new owner is "0" itself. An owner change therefore writes an assign log.
        lead.salesRepOldRecNo = "0";
        lead.Salesreprecno = leadOwnerRecNo;
        CreateLeadAssignLog(lead);

    }
    public  List<Lead> GetListByCustomerRecNo(string customerCode)
    {
       return GetLeadRepository().GetListByCustomerRecNo(customerCode);
    }
    public List<Crmtimelinelog> GetLeadTimeLineByLeadRecNo(CrmtimelinelogListHelper listHelper)
    {
        return GetLeadRepository().GetLeadTimeLineByLeadRecNo(listHelper);
    }
    public void DeleteLeadNoteByRecNo(long recNo)
    {

        // The timeline entry is built from the stored note before the delete, while its fields can
        // still be read.
        Leadnote note = GetLeadRepository().GetLeadNoteByRecNo(recNo);
        long leadRecNo = note.LeadRecNo;
        string? source = null;
        long parentRecNo = note.RecNo;
        string? parentSubject = note.crmActivitySubject;
        int entityType = (int)FunctionEnums.leadDetail;
        int actionType = (int)ActionTypeEnums.delete;
        string actionMsg = "Note deleted";
        string? description1 = note.Note;
        GetCrmTimeLineLogRepository().OnSavecrmactivityLog(leadRecNo, source, parentRecNo, parentSubject, entityType, actionType, actionMsg, 0,description1);

        GetLeadRepository().DeleteLeadNoteByrecNo(recNo);
    }

    public void onChangeStage(long recNo, string leadStage, string stageRemarks)
    {
        // begintransaction is true only when no transaction is already open on the context, so a
        // caller's transaction is joined rather than replaced. Rollback, like commit and dispose,
        // happens only for a transaction begun here.
        var ireetratedtransaction = _ctx.Database.CurrentTransaction;
        bool begintransaction = ireetratedtransaction == null ? true : false;
        var dbContextTransaction = ireetratedtransaction ?? _ctx.Database.BeginTransaction();
        try
        {
            var lead = GetLeadRepository().GetByRecNo(recNo);
            // If the stage is unchanged, nothing is written: no stage update, change log or note.
            if (lead.Leadstage != leadStage)
            {
                GetLeadRepository().onChangeStage(recNo, leadStage);
                Leadchangelog leadchangelog = new Leadchangelog
                {
                    Leadrecno = recNo,
                    Changetype = "Stage Changed",
                    Changedbyrecno = 0,
                    Chagedate = LocalDateTime.FromDateTime(DateTime.Now),
                    Remarks = stageRemarks
                };
                GetLeadRepository().CreateLeadChangeLog(leadchangelog);
                // Non-empty remarks are also saved as a note. Its RecNo is left at the default, so
                // SaveLeadNotes treats it as new, logs "Note added" and replaces the null
                // CreatedByUserId with the signed-in user.
                if (!string.IsNullOrEmpty(stageRemarks))
                {
                    Leadnote objLeadNote = new Leadnote
                    {
                        LeadRecNo = recNo,
                        Title = "",
                        Note = stageRemarks,
                        CreatedByUserId=null,
                        CreationDate=LocalDateTime.FromDateTime(DateTime.Now)
                    };
                    SaveLeadNotes(objLeadNote);
                }
            }

            // Only a transaction begun here is committed; one begun by the caller is left to it.
            if (begintransaction)
            {
                dbContextTransaction.Commit();
            }
        }
        catch (Exception ex)
        {
            if (begintransaction)
            {
                dbContextTransaction.Rollback();
            }
            throw new Exception("Problem while Change To Stage it's dependents in DB: " + ex.StackTrace);
        }
        finally
        {
            // Only a transaction begun here is disposed.
            if (begintransaction) { dbContextTransaction.Dispose(); }
        }
    }

    /// <summary>
    /// Returns the timeline as a grid envelope from GetLeadTimeLineByLeadRecNo1, while
    /// GetLeadTimeLineByLeadRecNo above returns a plain list.
    /// </summary>
    public CrmtimelinelogGridListEnvelope GetGridListEnvelope1(CrmtimelinelogListHelper listHelper)
    {
        return GetLeadRepository().GetLeadTimeLineByLeadRecNo1(listHelper);
    }
}
