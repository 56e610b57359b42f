using System.Globalization;
using DAOTeir;
using BusinessTeir.Framework.Utils;
using EntityModel.Models;
using DAOTeir.Repository;
using DAOTeir.ListHelpers;
using DAOTeir.CommonEnum;
using NodaTime;
using DAOTeir.ListEnvelopes;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// The only state declared here is the signed-in user and currentDate. Repositories and the
    /// _ctx database context come from the base class. The transactions opened in Create, Update
    /// and ChangeNotesOrderByByCrmActivityRecNo are begun on that shared context, so repository
    /// calls made inside them run on the same connection.
    /// </summary>
    public class CrmActivityManager : RootManager
    {
        #region Final Variables
        /// <summary>
        /// Captured once when the manager is constructed, not when a method runs. Create reads only
        /// its Year, as the base year for a custom-repeat meeting's first date, so a manager kept
        /// alive across a year boundary keeps using the earlier year.
        /// </summary>
        private DateTime currentDate = DateTime.Now;
        #endregion


        #region Constructor
        public CrmActivityManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            // The stored privilege supplies userId. Create writes it into Createdbyuser, and
            // Update and the onRepeat methods write it into Modifiedbyuser. Those reads are not
            // null-guarded, so the privilege must be set for any save to work.
            this._signedInUserPrivilege = signedInUserPrivilege;
        }
        #endregion

        /// <summary>
        /// Function to get Grid List Envelope
        /// </summary>
        /// <param name="listHelper"></param>
        /// <returns></returns>
        public CrmActivityGridListEnvelope GetGridListEnvelope(CrmActivityListHelper listHelper)
        {
            // The caller's helper is mutated, so any sort it asked for is replaced by ascending
            // due date. The change is still visible on the helper object after the call returns.
            listHelper.orderByParam = "dueDate";
            listHelper.orderByFlow = "asc";
            return GetCrmActivityRepository().GetGridListEnvelope(listHelper);
        }

        /// <summary>
        /// function to get crmActivity list
        /// </summary>
        /// <param name="listHelper"></param>
        /// <returns></returns>
        public IList<Crmactivity> GetList(CrmActivityListHelper listHelper)
        {
            // Unlike GetGridListEnvelope, this keeps whatever orderByParam and orderByFlow the
            // caller set on the helper.
            return GetCrmActivityRepository().GetList(listHelper);
            
        }
        /// <summary>
        /// function to get crmActivity list by deal recno
        /// </summary>
        /// <param name="dealRecNo"></param>
        /// <returns></returns>
        public List<Crmactivity> GetDealRecNoForNextActionList(long dealRecNo)
        {
            // Builds the filter for a deal's next actions: ascending by due date, and limited to
            // the status values in the comma string, which the repository interprets.
            CrmActivityListHelper listHelper = new CrmActivityListHelper
            {
                dealRecNo = dealRecNo,
                orderByFlow = "ASC",
                status = "0,1,2,4",
                orderByParam = "dueDate"
            };
            // GetList returns an in-memory list, so the due-date filter and Take run after the
            // query. Rows without a due date are dropped first, then at most the first five in the
            // repository's ascending due-date order are kept. For example, eight rows of which two
            // lack a date give five.
            List<Crmactivity> list = GetCrmActivityRepository().GetList(listHelper).Where(x => x.Duedate.HasValue).Take(5).ToList();
            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    // The due date is rendered with LocalDateTime.ToString and parsed back by
                    // Convert.ToDateTime on a string, which goes to System.Convert with the
                    // current culture. The parsed value then replaces the original, so the result
                    // depends on that culture reading back the text it just produced.
                    var d1 = item.Duedate == null ? (string)null : item.Duedate.ToString();

                    if (d1 != null)
                    {
                        item.Duedate = LocalDateTime.FromDateTime(Convert.ToDateTime(d1));
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// function to get crmactivity list by lead recno
        /// </summary>
        /// <param name="leadRecNo"></param>
        /// <returns></returns>
        public List<Crmactivity> GetListByLeadRecNo(long leadRecNo)
        {
            // Same ordering as the deal query but with no status filter, so activities in any
            // status for the lead come back, and there is no limit of five.
            CrmActivityListHelper ca = new CrmActivityListHelper
            {
                leadRecNo = leadRecNo,
                orderByFlow = "ASC",
                orderByParam = "dueDate"
            };
            List<Crmactivity> list = GetCrmActivityRepository().GetList(ca).ToList();

            if (list != null && list.Count > 0)
            {
                // The whole user table is read once before the loop, so each owner lookup below is
                // an in-memory search instead of one query per activity. It is only read when at
                // least one activity was found.
                List<Igxxusere> userList = _ctx.Igxxuseres.ToList();
                foreach (var crmActivity in list)
                {

                    var d1 = crmActivity.Duedate == null ? (string)null : crmActivity.Duedate.ToString();

                    if (d1 != null)
                    {
                        crmActivity.Duedate = LocalDateTime.FromDateTime(Convert.ToDateTime(d1));
                    }

                    if (crmActivity.Ownerrecno != null)
                    {
                        // Matching is by text: Ownerrecno is converted to a string and compared
                        // with UserId, so owner 42 matches UserId "42" exactly. When no user
                        // matches, ownerName is left as the repository returned it.
                        Igxxusere igxxusere = userList.Where(x => x.UserId == Convert.ToString(crmActivity.Ownerrecno)).FirstOrDefault();
                        if (igxxusere != null)
                        {
                            crmActivity.ownerName = igxxusere.UserName;
                        }
                    }
                }
            }

            return list;    
        }
        /// <summary>
        /// function to get crm activity by rec.No
        /// </summary>
        /// <param name="recNo"></param>
        /// <returns></returns>
        public Crmactivity GetByRecNo(long recNo)
        {
            Crmactivity crmActivity = GetCrmActivityRepository().GetByRecNo(recNo);

            return crmActivity;
        }


        /// <summary>
        /// This function return all crm Activity by Customer Rec no
        /// </summary>
        /// <param name="customerCode"></param>
        /// <returns></returns>
        public List<Crmactivity> GetListByCustomerRecNo(string customerCode)
        {
            // The customer is identified by its code string, which is passed straight to the
            // repository.
            List<Crmactivity> list = GetCrmActivityRepository().GetListByCustomerRecNo(customerCode);

            // All dropdown rows are loaded once. Priorities are found among them by Recno alone,
            // so whichever dropdown row has a Recno equal to the activity's Priority is used.
            List<Crmdropdownlist> priorityList = _ctx.Crmdropdownlists.ToList();
            foreach (var crmActivity in list)
            {
                // FirstOrDefault takes the first row with a matching Recno. With no match, all
                // three display fields become empty strings. With a match, an empty colour falls
                // back to a green background and white text; for example, a row with Label "High"
                // and no colours gives "High", "green" and "white".
                Crmdropdownlist cRMDropDownMasters = priorityList.Where(x => x.Recno == crmActivity.Priority).FirstOrDefault();
                crmActivity.priorityValue = cRMDropDownMasters == null ? "" : cRMDropDownMasters.Label;
                crmActivity.priorityBackColor = cRMDropDownMasters == null ? "" : string.IsNullOrEmpty(cRMDropDownMasters.Backgroundcolor) ? "green" : cRMDropDownMasters.Backgroundcolor;
                crmActivity.priorityForeColor = cRMDropDownMasters == null ? "" : string.IsNullOrEmpty(cRMDropDownMasters.Textcolor) ? "white" : cRMDropDownMasters.Textcolor;
                // Owner names are not resolved in this query; every returned activity gets an
                // empty ownerName.
                crmActivity.ownerName = "";
            }
            return list;
        }
        /// <summary>
        /// function to code get meeting user participant list
        /// </summary>
        /// <param name="igxxusereListHelper"></param>
        /// <returns></returns>
        public List<Igxxusere> GetMeetingUserParticipantList(IgxxusereListHelper igxxusereListHelper)
        {
            igxxusereListHelper.isVerticalManager = true;
            igxxusereListHelper.isAccountManager = true;
            // Only the helper's quickSearch text is handed to the repository. The helper itself is
            // also modified in place, and the caller sees those changes.
            return GetIgxxusereRepository().GetMeetingUserParticipantList(igxxusereListHelper.quickSearch);
        }

        /// <summary>
        /// function to code get meeting document list
        /// </summary>
        /// <param name="activityRecNo"></param>
        /// <returns></returns>
        public List<Meetingdocument> GetMeetingDocumentList(long activityRecNo)
        {
            
            return GetCrmActivityRepository().GetMeetingDocumentList(activityRecNo);
        }

        /// <summary>
        /// function to code get crm activity by activity Rec No
        /// </summary>
        /// <param name="recNo"></param>
        /// <returns></returns>
        public Crmactivity GetCrmActivityByActivityRecNo(long recNo)
        {
            // This view variant resolves deal, lead, contact and priority labels. Unlike
            // GetEditCrmActivityByActivityRecNo, it looks up no user names and loads no colours,
            // customer name, minutes or action items.
            Crmactivity crmActivity = GetCrmActivityRepository().GetByRecNo(recNo);
            
            // Loaded before the null check, so the dropdown table is read even when no activity
            // exists for recNo.
            List<Crmdropdownlist> priorityList = _ctx.Crmdropdownlists.ToList();

            // A missing activity is returned as null with nothing filled in.
            if (crmActivity != null)
            {
                string userIds = "0";

                if (crmActivity.Createdbyuser != null && crmActivity.Createdbyuser != null && userIds == "0")
                {
                    userIds = crmActivity.Createdbyuser.ToString();
                }
                if (crmActivity.Modifiedbyuser != null && crmActivity.Modifiedbyuser != null)
                {
                    if (userIds == "0")
                    {
                        userIds = crmActivity.Modifiedbyuser.ToString();
                    }
                    else
                    {
                        userIds = userIds + "," + crmActivity.Modifiedbyuser;
                    }
                }

                // Whenever an owner is set, ownerName becomes an empty string; no user lookup
                // happens in this method.
                if (crmActivity.Ownerrecno != null)
                {
                    crmActivity.ownerName = "";
                }

                // Dealrecno is nullable, so both the null test and the positive test guard the
                // lookup. A deal that no longer exists yields an empty dealByName.
                if (crmActivity.Dealrecno != null && crmActivity.Dealrecno > 0)
                {
                    var dealRow2 = GetDealRepository().GetByRecNo(crmActivity.Dealrecno);
                    crmActivity.dealByName = dealRow2 == null ? "" : dealRow2.Dealname;
                }

                if (crmActivity.Leadrecno > 0)
                {
                    var leadRow = GetLeadRepository().GetByRecNo(crmActivity.Leadrecno);
                    // The lead label is the person's name: the first name, followed by a space and
                    // the last name only when a last name exists. For example, "Ann" and "Lee"
                    // give "Ann Lee", while "Ann" and null give "Ann".
                    crmActivity.leadByName = leadRow == null ? "" : leadRow.Firstname + (leadRow.Lastname == null ? (string)null : " " + leadRow.Lastname);
                }

                if (crmActivity.Contactrecno > 0)
                {
                    var contactRow = GetContactRepository().GetByRecNo(crmActivity.Contactrecno);
                    crmActivity.contactName = contactRow == null ? "" : contactRow.Firstname + contactRow.Lastname == null ? contactRow.Firstname : contactRow.Firstname + " " + contactRow.Lastname;
                    // The email stays null both when the contact is missing and when it has no
                    // email, rather than becoming an empty string like the name fields.
                    crmActivity.contactEmailId = contactRow == null ? (string)null : contactRow.Email == null ? (string)null : contactRow.Email;
                }



                // Only the label is filled here. A priority whose Recno is not in the dropdown
                // table yields an empty priorityValue, and a priority of 0 or less leaves it
                // unset.
                if (crmActivity.Priority > 0)
                {
                    Crmdropdownlist crmDropDownMasters = priorityList.Where(x => x.Recno == crmActivity.Priority).FirstOrDefault();
                    crmActivity.priorityValue = crmDropDownMasters == null ? "" : crmDropDownMasters.Label;
                }

            }

            return crmActivity;
        }


        /// <summary>
        /// function to code get edit crm activity by activity Rec No
        /// </summary>
        /// <param name="recNo"></param>
        /// <returns></returns>
        public Crmactivity GetEditCrmActivityByActivityRecNo(long recNo)
        {
            // This edit variant returns the record enriched with owner, creator, modifier and
            // customer names, deal, lead and contact labels, priority colours, purpose label,
            // meeting minutes and action items, ready for an edit form.
            Crmactivity crmActivity = GetCrmActivityRepository().GetByRecNo(recNo);
            if (crmActivity != null && crmActivity.Description != null)
            {
                // ViewDescription1 keeps the stored text with its <Br> markers for display, while
                // Description gets real newlines for editing, undoing the conversion Create
                // applies. The replace is case-sensitive, so only the exact "<Br>" form is
                // converted.
                crmActivity.ViewDescription1 = crmActivity.Description;
                crmActivity.Description = crmActivity.Description.Replace("<Br>", "\n");
            }
           

            // Read even when the activity is null. It serves both the priority and the purpose
            // lookups below.
            List<Crmdropdownlist> priorityList = _ctx.Crmdropdownlists.ToList();

            if (crmActivity != null)
            {
                string userIds = "0";
                if (crmActivity.Createdbyuser != null && crmActivity.Createdbyuser != null && userIds == "0")
                {
                    userIds = crmActivity.Createdbyuser.ToString();
                }
                if (crmActivity.Modifiedbyuser != null && crmActivity.Modifiedbyuser != null)
                {
                    if (userIds == "0")
                    {
                        userIds = crmActivity.Modifiedbyuser.ToString();
                    }
                    else
                    {
                        userIds = userIds + "," + crmActivity.Modifiedbyuser;
                    }
                }
                if (crmActivity.Ownerrecno != null)
                {
                    // Unlike GetListByLeadRecNo, each user is fetched with its own repository Get
                    // call, keyed by the owner number as text. A missing user leaves an empty
                    // name.
                    var enrollmentRow = GetIgxxusereRepository().Get(crmActivity.Ownerrecno.ToString());
                    crmActivity.ownerName = enrollmentRow == null ? "" : enrollmentRow.UserName;
                }

                // Createdbyuser and Modifiedbyuser hold user ids as strings, so an empty string
                // skips the lookup. Create stores an empty Modifiedbyuser on new records, so an
                // activity that was never edited gets no modifiedByName.
                if (!string.IsNullOrEmpty(crmActivity.Createdbyuser))
                {
                    var createdbyuserRow = GetIgxxusereRepository().Get(crmActivity.Createdbyuser);
                    crmActivity.createdByName = createdbyuserRow == null ? "" : createdbyuserRow.UserName;
                }
                if (!string.IsNullOrEmpty(crmActivity.Modifiedbyuser))
                {
                    var modifiedbyuserRow = GetIgxxusereRepository().Get(crmActivity.Modifiedbyuser);
                    crmActivity.modifiedByName = modifiedbyuserRow == null ? "" : modifiedbyuserRow.UserName;
                }
                // The customer code maps to a Strcustr row whose BusName becomes customerName, or
                // an empty string when the code is not found.
                if (!string.IsNullOrEmpty(crmActivity.CustCode))
                {
                    Strcustr customerRow = GetStrCustrRepository().Get(crmActivity.CustCode);
                    crmActivity.customerName = customerRow == null ? "" : customerRow.BusName;
                }

                if (crmActivity.Dealrecno != null && crmActivity.Dealrecno > 0)
                {
                    var dealRow2 = GetDealRepository().GetByRecNo(crmActivity.Dealrecno);
                    crmActivity.dealByName = dealRow2 == null ? "" : dealRow2.Dealname;
                }

                if (crmActivity.Leadrecno > 0)
                {
                    var leadRow = GetLeadRepository().GetByRecNo(crmActivity.Leadrecno);
                    // Here the lead label is the lead's company name, not the person's name used
                    // by GetCrmActivityByActivityRecNo. A lead without a company name gives null,
                    // and a missing lead gives an empty string.
                    crmActivity.leadByName = leadRow == null ? "" : leadRow.Companyname == null ? (string)null : leadRow.Companyname;
                }

                if (crmActivity.Contactrecno > 0)
                {
                    var contactRow = GetContactRepository().GetByRecNo(crmActivity.Contactrecno);
                    // The contact's name property is used as it is, with an empty string when the
                    // contact is missing.
                    crmActivity.contactName = contactRow == null ? "" : contactRow.name;
                }



                if (crmActivity.Priority > 0)
                {
                    Crmdropdownlist crmDropDownMasters = priorityList.Where(x => x.Recno == crmActivity.Priority).FirstOrDefault();
                    crmActivity.priorityValue = crmDropDownMasters == null ? "" : crmDropDownMasters.Label;
                    // Colours default even when no dropdown row matches: a missing row gives an
                    // empty label but a green background and white text. GetListByCustomerRecNo
                    // returns empty colours in that case instead.
                    crmActivity.priorityBackColor = (crmDropDownMasters != null && !string.IsNullOrEmpty(crmDropDownMasters.Backgroundcolor)) ? crmDropDownMasters.Backgroundcolor : "green";
                    crmActivity.priorityForeColor = (crmDropDownMasters != null && !string.IsNullOrEmpty(crmDropDownMasters.Textcolor)) ? crmDropDownMasters.Textcolor : "white";

                }

                if (crmActivity.Activitypurpose > 0)
                {
                    // The purpose label comes from the same dropdown rows as the priority, matched
                    // by Recno against Activitypurpose. Values of 0 or less skip the lookup and
                    // leave the label unset.
                    Crmdropdownlist purposeList = priorityList.Where(x => x.Recno == crmActivity.Activitypurpose).FirstOrDefault();
                    crmActivity.activityPurposeLabel = purposeList == null ? "" : purposeList.Label;
                }

                // Minutes are attached as the repository returns them for this activity. When the
                // form is saved, Update compares this list by Recno to decide which stored minutes
                // to delete.
                List<MeetingMinute> meetingMinutes = GetCrmActivityRepository().GetMeetingMinutesByByCrmActivityRecNo(crmActivity.Recno);
                crmActivity.minuteList = meetingMinutes;

                // Action items are stored as activity rows linked to this one. Each is mapped into
                // the ActionItem view model, the same shape Create reads when a new activity is
                // saved with its items.
                List<EntityModel.Models.ActionItem> actionItemLists = new List<EntityModel.Models.ActionItem>();
                foreach (var item in GetCrmActivityRepository().GetActionItemAByCrmActivityRecNo(crmActivity.Recno))
                {
                    if (item.Ownerrecno != null)
                    {
                        // Owner names are looked up one item at a time, with one repository call
                        // for each item that has an owner.
                        EntityModel.Models.Igxxusere valvavelActionUser = GetIgxxusereRepository().Get(item.Ownerrecno.ToString());
                        item.ownerName = valvavelActionUser == null ? "" : valvavelActionUser.UserName;
                    }
                    // Duedate carries the due date as text from LocalDateTime.ToString, while
                    // formattedDueDate keeps the typed value. Create parses the text form back
                    // with Convert.ToDateTime.
                    EntityModel.Models.ActionItem actionItem = new EntityModel.Models.ActionItem
                    {
                        recNo = item.Recno,
                        ownerName = item.ownerName,
                        Ownerrecno = item.Ownerrecno,
                        Subject = item.Subject,
                        Duedate = item.Duedate.ToString(),
                        formattedDueDate = item.Duedate,
                        status = item.Status
                    };
                    actionItemLists.Add(actionItem);
                }
                crmActivity.actionItemList = actionItemLists;
            }

            return crmActivity;
        }

        /// <summary>
        /// function on change status of 
        /// </summary>
        /// <param name="recNo"></param>
        /// <param name="status"></param>
        public void onChangeStatusActivity(long recNo, int status)
        {
            GetCrmActivityRepository().onChangeStatusActivity(recNo, status);
        }

        /// <summary>
        /// function to get  crm activity by meeting date
        /// </summary>
        /// <param name="Startdate"></param>
        /// <param name="StartdateTime"></param>
        /// <param name="endDate"></param>
        /// <param name="endDateTime"></param>
        /// <returns></returns>
        public Crmactivity GetCrmActivityByMeetingDate( string Startdate, string StartdateTime, string endDate, string endDateTime)
        {
            // The four date and time arguments are passed through as strings; the parsing and
            // matching happen in the repository.
            return GetCrmActivityRepository().GetCrmActivityByMeetingDate(Startdate, StartdateTime, endDate, endDateTime);
        }

        /// <summary>
        /// function to code change notes order by by CRM Activity Rec No
        /// </summary>
        /// <param name="recNo"></param>
        /// <param name="notesOrderBy"></param>
        /// <exception cref="Exception"></exception>
        public void ChangeNotesOrderByByCrmActivityRecNo(long recNo, string notesOrderBy)
        {
            // The repository call runs inside a transaction on the shared context and is committed
            // only if it returns normally.
            using (var dbContextTransaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    GetCrmActivityRepository().ChangeNotesOrderByByCrmActivityRecNo(recNo, notesOrderBy);
                    dbContextTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbContextTransaction.Rollback();
                    // The rethrown exception carries only the message prefix and the original
                    // stack trace text. The original exception is not attached as InnerException,
                    // so its type and message do not reach callers.
                    throw new Exception("Problem while Notes Order By it's dependents in DB: " + ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// function to code save crm Activity status
        /// </summary>
        /// <param name="crmTimeLineLog"></param>
        public void SaveCrmActivityStatus(Crmtimelinelog crmTimeLineLog)
        {
            // Only the exact, case-sensitive sub-master name "Complete" marks the activity
            // Complete. Every other value, including null or "complete", maps to Cancel.
            int status = crmTimeLineLog.Submastername == "Complete" ? (int)CrmActivityStatus.Complete : (int)CrmActivityStatus.Cancel;
            // The activity to update is the log's Submasterrecno. The log's action type name,
            // description and duration are passed along, with zero as the fifth argument.
            GetCrmActivityRepository().updateStatus(crmTimeLineLog.Submasterrecno, status, crmTimeLineLog.Actiontypename, crmTimeLineLog.Description, 0, crmTimeLineLog.durationMin);
            // The log is stamped after the status update, with a zero Creationrecno and the
            // current local time, and is then inserted. If the status update throws, no log row is
            // written.
            crmTimeLineLog.Creationrecno = 0;
            crmTimeLineLog.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
            GetCrmTimeLineLogRepository().Create(crmTimeLineLog);
        }


        /// <summary>
        /// function to get save document
        /// </summary>
        /// <param name="meetingdocument"></param>
        public void SaveDocument( Meetingdocument meetingdocument)
        {
            // Any creation date supplied by the caller is overwritten with the current local time
            // before the insert.
            meetingdocument.Creationdate = LocalDateTime.FromDateTime(DateTime.Now); 
            GetCrmActivityRepository().CreateMeetingDocument(meetingdocument);
        }

        /// <summary>
        /// function to code create crm activity
        /// </summary>
        /// <param name="crmActivity"></param>
        /// <exception cref="Exception"></exception>
        public void Create(Crmactivity crmActivity)
        {
            // Newlines are stored as "<Br>" markers, which GetEditCrmActivityByActivityRecNo
            // converts back. An empty or null description is left unchanged.
            if (!string.IsNullOrEmpty(crmActivity.Description))
            {
                crmActivity.Description = crmActivity.Description.Replace("\n", "<Br>");
            }

            // On save, the formatted* DateTime properties are the source of the dates. Each stored
            // NodaTime date is rebuilt from them, so any Duedate, Reminderdate, Startdate or
            // Repeateddate the caller set directly is discarded.
            crmActivity.Duedate = LocalDateTime.FromDateTime(crmActivity.formattedDueDate);
            crmActivity.Reminderdate = LocalDateTime.FromDateTime(crmActivity.formattedReminderDate);
            crmActivity.Startdate = LocalDateTime.FromDateTime(crmActivity.formattedStartDate);
            crmActivity.Repeateddate = LocalDateTime.FromDateTime(crmActivity.formattedRepeatedDate);

            // An end date is kept only for all-day records. Isallday 0 clears it, and any other
            // value, not just 1, takes formattedEndDate.
            if (crmActivity.Isallday == 0)
            {
                crmActivity.Enddate = null;
            }
            else
            {
                crmActivity.Enddate = LocalDateTime.FromDateTime(crmActivity.formattedEndDate);
            }

            // Meetings are due at their start: the due date becomes the start day, with the hour
            // and minute parsed from Starttime and seconds set to zero. For example, Starttime
            // "14:30" gives 14:30:00 on the start day. TimeSpan.Parse throws on a null or
            // malformed Starttime.
            if (crmActivity.Recordtype == (int)CrmActivityRecordType.Meeting)
            {
                crmActivity.Duedate = crmActivity.Startdate;
                TimeSpan ts = TimeSpan.Parse(crmActivity.Starttime);
                var convertDate = new LocalDateTime(crmActivity.formattedStartDate.Year, crmActivity.formattedStartDate.Month, crmActivity.formattedStartDate.Day, ts.Hours, ts.Minutes, 0);
                crmActivity.Duedate = convertDate;
            }
            // Calls follow exactly the same due-date rule as meetings.
            if (crmActivity.Recordtype == (int)CrmActivityRecordType.Call)
            {
                crmActivity.Duedate = crmActivity.Startdate;
                TimeSpan ts = TimeSpan.Parse(crmActivity.Starttime);
                var convertDate = new LocalDateTime(crmActivity.formattedStartDate.Year, crmActivity.formattedStartDate.Month, crmActivity.formattedStartDate.Day, ts.Hours, ts.Minutes, 0);
                crmActivity.Duedate = convertDate;
            }


            // UPDATE RECORD
            if (crmActivity.Recno > 0)
            {
                // A positive Recno marks an existing record. Update runs in its own transaction,
                // and everything after it here runs outside that transaction.
                Update(crmActivity);

                // After saving, a meeting or call is completed automatically when its time has
                // passed and it has content. That means a timed one whose start is at or before
                // now, or an all-day one whose end is at or before now, with at least one stored
                // note or a non-empty incoming minute list.
                if (crmActivity.Recordtype == (int)CrmActivityRecordType.Meeting || crmActivity.Recordtype == (int)CrmActivityRecordType.Call)
                {
                    // A null Enddate compares as false, and Isallday values other than 0 and 1
                    // never qualify.
                    if ((crmActivity.Isallday == 0 && crmActivity.Startdate <= LocalDateTime.FromDateTime(DateTime.Now)) || (crmActivity.Isallday == 1 && crmActivity.Enddate <= LocalDateTime.FromDateTime(DateTime.Now)))
                    {
                        if (GetCrmActivityRepository().GetCrmActivityNotesByActivityRecNo("DESC", crmActivity.Recno).Count > 0 || (crmActivity.minuteList != null && crmActivity.minuteList.Count > 0))
                        {
                            // The status is written directly by the repository, with nulls and
                            // zero for the log-related arguments.
                            GetCrmActivityRepository().updateStatus(crmActivity.Recno, (int)CrmActivityStatus.Complete, null, null, 0, null);
                        }
                    }
                }

            }
            else
            {
                // A new record, its minutes and its action-item rows are inserted under one
                // transaction, so a failure in any child undoes the parent as well.
                using (var dbContextTransaction = _ctx.Database.BeginTransaction())
                {
                    try
                    {

                        // ENRICH > populate data from user's side
                        crmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        crmActivity.Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now);
                        // Audit fields come from the signed-in user. Modifiedbyuser starts as an
                        // empty string, which the edit query treats as having no modifier, and the
                        // status always starts as Notstarted whatever the caller sent.
                        crmActivity.Createdbyuser = _signedInUserPrivilege.userId;
                        crmActivity.Modifiedbyuser = "";
                        crmActivity.Status = (int)CrmActivityStatus.Notstarted;

                        // A custom-repeating meeting does not keep the chosen start. Its first
                        // occurrence is recomputed from the repeat settings, keeping the original
                        // whole-day distance between start and end.
                        if (crmActivity.Recordtype == (int)CrmActivityRecordType.Meeting && crmActivity.Repeattype == (int)CrmActivityRepeatsName.Custom)
                        {
                            // The base year comes from currentDate, the manager's construction
                            // time, not from the meeting's own start.
                            int year = currentDate.Year;
                           
                                // days is the whole-day part of end minus start; for example, a
                                // start at 09:00 and an end at 10:00 the next day give 1. It is
                                // reapplied to the recomputed start below.
                                TimeSpan dt = Convert.ToDateTime(crmActivity.Enddate) - Convert.ToDateTime(crmActivity.Startdate);
                                int days = dt.Days;
                                // DayOfWeek numbering runs from Sunday as 0 to Saturday as 6.
                                int weekDay = (int)Convert.ToDateTime(crmActivity.Startdate).DayOfWeek;
                                // This is the smallest selected weekday number in the comma list,
                                // or 1 when none is set; for example, "3,5,2" gives 2. int.Parse
                                // throws on any non-numeric or empty entry, such as the middle
                                // entry of "2,,4".
                                int weekDayValue = string.IsNullOrEmpty(crmActivity.Repeateveryweekofday) == true ? 1 : crmActivity.Repeateveryweekofday.Split(',').Select(int.Parse).ToList().AsQueryable().Min();
                            // Moves back to the Sunday of the start's week; for example, a
                            // Wednesday start (3) moves back three days, keeping its time of day.
                            DateTime dateTime = Convert.ToDateTime(crmActivity.Startdate).AddDays(-weekDay);
                            // Null settings count as 0. Only repeatMonth treats both null and 0 as
                            // 1, so it is always a usable month number.
                            int newmonth = crmActivity.Repeateveryondayflag == null ? 0 : Convert.ToInt32(crmActivity.Repeateveryondayflag);
                            int frequencyDayOnday = crmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(crmActivity.Frequenceveryonday);
                            int repeatWeek = crmActivity.Repeatonweek == null ? 0 : Convert.ToInt32(crmActivity.Repeatonweek);
                            int repeatWee = crmActivity.Repeatonweekdayofmonth == null ? 0 : Convert.ToInt32(crmActivity.Repeatonweekdayofmonth);
                            int repeatMonth = crmActivity.Repeatonmonth == null ? 1 : Convert.ToInt32(crmActivity.Repeatonmonth) == 0 ? 1 : Convert.ToInt32(crmActivity.Repeatonmonth);
                            int repeatMonthOfYear = crmActivity.Repeatonweekmonthofyear == null ? 0 : Convert.ToInt32(crmActivity.Repeatonweekmonthofyear);

                            // The Sunday one week later, used when the chosen weekday has already
                            // passed in the start's week.
                            DateTime WeeklyDate = dateTime.AddDays(7);
                            DateTime newDate = new DateTime();
                            // Monthly frequency stays in the base year; every other frequency
                            // moves the first occurrence into the next year.
                            year = crmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? year : year + 1;
                            
                            if (crmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay)
                            {
                                // The stored weekday numbers are one above DayOfWeek, so
                                // weekDayValue - 1 days after Sunday is the chosen day. If that
                                // day falls after the start's weekday, it is used this week;
                                // otherwise it is used next week. For example, a Wednesday start
                                // (3) with 5 gives Thursday of this week, while 2 or 4 give next
                                // Monday or next Wednesday.
                                newDate = weekDayValue > weekDay + 1 ? dateTime.AddDays(weekDayValue - 1) : WeeklyDate.AddDays(weekDayValue - 1);
                            }
                            else
                            {
                                // With the day-of-month option (flag 1), the date is day
                                // frequencyDayOnday of repeatMonth in the chosen year, and
                                // DateTime throws for a day of 0 or one past the month's end.
                                // Otherwise getWeekDaysInMonth picks the n-th weekday of
                                // repeatMonthOfYear, which must be 1 to 12.
                                newDate = newmonth == 1 ? new DateTime(year, repeatMonth, frequencyDayOnday) : getWeekDaysInMonth(repeatMonthOfYear, year, repeatWee - 1, repeatWeek);
                            }

                            // The start moves to the computed date, and the end is that start plus
                            // the saved whole-day span.
                            crmActivity.Startdate = LocalDateTime.FromDateTime(newDate);
                            crmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(crmActivity.Startdate).AddDays(days));
                        }
                            crmActivity.Status = (int)CrmActivityStatus.Notstarted;
                            Crmactivity crmActivityNew = new Crmactivity();
                            // Create returns the saved row, and its Recno is what links the
                            // minutes and action items inserted below.
                            crmActivityNew = GetCrmActivityRepository().Create(crmActivity);




                            if (crmActivity.minuteList != null && crmActivity.minuteList.Count > 0)
                            {
                                int lineNumber = 1;
                                foreach (MeetingMinute meetingMinute in crmActivity.minuteList)
                                {
                                    if (!string.IsNullOrEmpty(meetingMinute.Description))
                                    {
                                        meetingMinute.LineNumber = lineNumber;
                                        meetingMinute.Crmactivityrecno = crmActivityNew.Recno;
                                        meetingMinute.RelatedActivityRecno = crmActivityNew.Recno;
                                        GetCrmActivityRepository().CreateMeetingMinute(meetingMinute);
                                        lineNumber++;
                                    }
                                }
                            }

                            if (crmActivity.actionItemList != null && crmActivity.actionItemList.Count > 0)
                            {
                                foreach (EntityModel.Models.ActionItem actionItem in crmActivity.actionItemList)
                                {
                                    // Each action item with a subject becomes its own activity row
                                    // of record type Actionitem. It is linked to the new activity
                                    // through RelatedActivityRecno and takes that activity's
                                    // customer, contact, lead, deal and related-to values. Items
                                    // without a subject are dropped.
                                    if (!string.IsNullOrEmpty(actionItem.Subject))
                                    {
                                        // The due-date text is parsed with the current culture:
                                        // null text becomes DateTime.MinValue, and empty or
                                        // unparsable text throws, which rolls back the whole
                                        // creation. Priority is always set to the fixed record
                                        // number 104, and Frequency to 0.
                                        Crmactivity crmActivityAction = new()
                                        {
                                            Recordtype = (int)CrmActivityRecordType.Actionitem,
                                            Frequency = 0,
                                            Dealrecno = crmActivity.Dealrecno,
                                            Createdbyuser = _signedInUserPrivilege.userId,
                                            Creationdate = LocalDateTime.FromDateTime(DateTime.Now),
                                            Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now),
                                            RelatedActivityRecno = crmActivityNew.Recno,
                                            Subject = actionItem.Subject,
                                            Duedate = LocalDateTime.FromDateTime(Convert.ToDateTime(actionItem.Duedate)),
                                            Ownerrecno = actionItem.Ownerrecno,
                                            ownerName = actionItem.ownerName,
                                            Status = actionItem.status,
                                            CustCode = crmActivity.CustCode,
                                            customerName = crmActivity.customerName,
                                            Relatedto = crmActivity.Relatedto,
                                            Contactrecno = crmActivity.Contactrecno,
                                            contactName = crmActivity.contactName,
                                            Leadrecno = crmActivity.Leadrecno,
                                            leadByName = crmActivity.leadByName,
                                            Priority = 104


                                        };

                                        GetCrmActivityRepository().Create(crmActivityAction);
                                    }
                                }
                            }

                        // The commit happens only after every child insert has succeeded.
                        dbContextTransaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        dbContextTransaction.Rollback();
                        // As in ChangeNotesOrderByByCrmActivityRecNo, only the stack trace text of
                        // the failure survives in the new exception's message.
                        throw new Exception("Problem while creating activity and it's dependents in DB: " + ex.StackTrace);
                    }
                }
            }

           
        }

        /// <summary>
        /// Lists every date in the month that falls on weekDayValue (DayOfWeek numbering, Sunday 0)
        /// and returns the repeatWeek-th one, counting from 1, with 5 meaning the last. In a month
        /// whose Mondays are the 3rd, 10th, 17th and 24th, weekDayValue 1 with repeatWeek 2 gives
        /// the 10th, and repeatWeek 5 gives the 24th. month must be 1 to 12, and repeatWeek outside
        /// 1 to 5 throws ArgumentOutOfRangeException.
        /// </summary>
        public DateTime getWeekDaysInMonth(int month, int year, int weekDayValue, int repeatWeek)
        {
            DateTime date;
            int days = DateTime.DaysInMonth(year, month);
            List<DateTime> getDates = new ();
            for (int i = 1; i <= days; i++)
            {
                if ((int)new DateTime(year, month, i).DayOfWeek == weekDayValue)
                {
                    getDates.Add(new DateTime(year, month, i));
                }
            }
            if(repeatWeek ==5)
            {
                date = getDates[getDates.Count - 1];
            }
            else
            {
             date = getDates[repeatWeek-1];
            }

            return date;
        }

        /// <summary>
        /// function to code update crm activity
        /// </summary>
        /// <param name="crmActivity"></param>
        /// <exception cref="Exception"></exception>
        public void Update(Crmactivity crmActivity)
        {
            // Runs the whole edit in one transaction. It stamps the modifier, reloads the stored
            // row to compare against, synchronises meeting minutes, and hands off to the writer
            // for the record type before committing.
            using (var dbContextTransaction = _ctx.Database.BeginTransaction())
            {
                try
                {

                    // ENRICH
                    crmActivity.Modifiedbyuser = _signedInUserPrivilege.userId;
                    crmActivity.Lastupdateddate =LocalDateTime.FromDateTime(DateTime.Now);

                    // GET DB RECORD TO COMPARE CHILD OBJECT IN DB
                    Crmactivity dbCrmActivity = GetCrmActivityRepository().GetByRecNo(crmActivity.Recno);
                    // The stored creation date always replaces the one sent in, and
                    // OnRepeat_Meeting relies on it to find the rows created after this one. If
                    // recNo matches no stored row, dbCrmActivity is null, this line throws, and
                    // the catch below rolls back and rethrows.
                    crmActivity.Creationdate = dbCrmActivity.Creationdate;

                    // When the related-to target changes away from a lead, the old lead's display
                    // name is loaded onto the stored copy only. That copy is later passed to the
                    // repository as the comparison record. A missing lead or an empty name gives
                    // an empty string.
                    if (dbCrmActivity.Relatedto != crmActivity.Relatedto)
                    {
                        if (dbCrmActivity.Relatedto == (int)CrmActivityRelatedTo.Lead)
                        {
                            Lead lead = new LeadRepository(_ctx).GetViewByRecNo(Convert.ToInt64(dbCrmActivity.Leadrecno));
                            dbCrmActivity.leadByName = lead == null ? "" : string.IsNullOrEmpty(lead.name) ? "" : lead.name;
                        }
                    }


                    // Count is never negative, so any non-null list enters here, and an empty list
                    // deletes every stored minute. A null list leaves the minutes untouched.
                    if (crmActivity.minuteList != null && crmActivity.minuteList.Count >= 0)
                    {
                        var dbMeetingMinuteList = GetCrmActivityRepository().GetMeetingMinutesByByCrmActivityRecNo(crmActivity.Recno);
                        // Stored minutes whose Recno is absent from the incoming list are deleted.
                        // For example, stored minutes 10, 11 and 12, with an incoming list holding
                        // 11 and one new minute, lead to deleting 10 and 12.
                        foreach (MeetingMinute meetingMinute in dbMeetingMinuteList.Where(x => crmActivity.minuteList.Any(y => y.Recno == x.Recno) == false).ToList())
                        {
                            GetCrmActivityRepository().deleteMeetingMinutes(meetingMinute.Recno);
                        }

                        // Every incoming minute is renumbered from 1 in list order and relinked to
                        // the stored activity. A Recno of 0 means the minute is new and is
                        // inserted; any other Recno is updated.
                        int lineNumber = 1;
                        foreach (var meetingMinute in crmActivity.minuteList)
                        {
                            meetingMinute.LineNumber = lineNumber;
                            meetingMinute.Crmactivityrecno = dbCrmActivity.Recno;
                            meetingMinute.RelatedActivityRecno = dbCrmActivity.Recno;
                            if (meetingMinute.Recno == 0)
                            {
                                GetCrmActivityRepository().CreateMeetingMinute(meetingMinute);
                            }
                            else
                            {
                                GetCrmActivityRepository().UpdateMeetingMinute(meetingMinute);
                            }
                            lineNumber++;
                        }
                    }

                   // Called last, so the record write sees the modifier, last-update time and
                   // creation date set above.
                   UpdateByRecordType(crmActivity, dbCrmActivity);

                    // COMMIT TO GO DB
                    dbContextTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // ROLLBACK IF ANY DEPENDENCY FAILS
                    dbContextTransaction.Rollback();
                    throw new Exception("Problem while updating activity and it's dependents in DB: " + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Tasks and action items share the repeat-aware writer, while meetings and calls each have
        /// their own. Any other record type falls to default, so only its minutes are saved and the
        /// activity row itself is not updated.
        /// </summary>
        private void UpdateByRecordType(Crmactivity crmActivity, Crmactivity dbCrmActivity)
        {
            switch (crmActivity.Recordtype)
            {
                case (int)CrmActivityRecordType.Task:
                case (int)CrmActivityRecordType.Actionitem:
                    onRepeat_Task(crmActivity, dbCrmActivity);

                    break;
                case (int)CrmActivityRecordType.Meeting:
                    OnRepeat_Meeting(crmActivity, dbCrmActivity);
                    break;
                case (int)CrmActivityRecordType.Call:
                    OnRepeat_Call(crmActivity, dbCrmActivity);
                    break;
                default:
                    break;


            }

        }
        private void onRepeat_Task(Crmactivity crmActivity, Crmactivity dbCrmActivity)
        {
                // A series is keyed by its master record number. Rows generated by the loops below
                // carry the master's Recno in Mastercrmactivityrecno, and a row storing 0 is
                // treated as the master and uses its own Recno.
                long crmActivityMasterRecNo = crmActivity.Mastercrmactivityrecno;
            if (crmActivity.Mastercrmactivityrecno == 0)
            {
                crmActivityMasterRecNo = crmActivity.Recno;
            }

            // ENRICH
            crmActivity.Modifiedbyuser = _signedInUserPrivilege.userId;
            crmActivity.Lastupdateddate =LocalDateTime.FromDateTime(DateTime.Now);
            // The edited due date is saved before the repeat branch because CrmActivityRepeated
            // moves Duedate on this same object as it generates occurrences. The saved value is
            // what the final update writes.
            LocalDateTime? dueDate = crmActivity.Duedate;

                // Applies the edit to the rest of the series: earlier rows get their repeat end
                // moved, and later rows are deleted and regenerated from the edited settings.
                if (crmActivity.isRepeatFlagAllUpcomingActivity > 0)
                {

                    List<Crmactivity> crmActivities = GetCrmActivityRepository().GetByMasterCrmActivityRecNoAndSupplierRecNoAndNotStarted(crmActivityMasterRecNo);

                    if (crmActivities != null && crmActivities.Count > 0)
                    {

                        // These steps turn the stored due date into midnight of its calendar day.
                        // It is formatted as month/day/year text and parsed back with the same
                        // explicit pattern, so only the calendar day is compared below.
                        string dateFormat = "MM/dd/yyyy";
                        var provider = new CultureInfo("en-GB", true);
                        string strDate = Convert.ToDateTime(dbCrmActivity.Duedate).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                        DateTime dateTime = DateTime.ParseExact(strDate, dateFormat, provider);

                        // Rows due on an earlier calendar day go to lessCrmActivities, and rows
                        // due on a later day go to moreCrmActivities. Rows on the same day as the
                        // stored due date, which includes the edited record itself, are in neither
                        // list and are left alone.
                        List<Crmactivity> lessCrmActivities = crmActivities.Where(x => DateTime.ParseExact(Convert.ToDateTime(x.Duedate).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), "MM/dd/yyyy", CultureInfo.InvariantCulture) < dateTime).ToList();
                        List<Crmactivity> moreCrmActivities = crmActivities.Where(x => DateTime.ParseExact(Convert.ToDateTime(x.Duedate).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), "MM/dd/yyyy", CultureInfo.InvariantCulture) > dateTime).ToList();

                        if (lessCrmActivities != null && lessCrmActivities.Count > 0)
                        {
                            // The last earlier due date becomes the repeat end of every earlier
                            // row, written as yyyy-MM-dd HH:mm:ss text. For example, earlier rows
                            // due at 09:00 on days 1, 8 and 15 all get day 15 at 09:00.
                            dateTime = Convert.ToDateTime(lessCrmActivities.Max(x => x.Duedate));
                            string dueDateText = dateTime.ToString("yyyy-MM-dd HH:mm:ss");
                            foreach (var moreCrmActivity in lessCrmActivities)
                            {
                                GetCrmActivityRepository().UpdateRepeatEndsByCrmActivityRecNo(moreCrmActivity.Recno, dueDateText);
                            }
                        }

                        if (moreCrmActivities != null && moreCrmActivities.Count > 0)
                        {
                            // Later rows are deleted in one call using a comma list such as
                            // "31,32,33", and their timeline entries are deleted through the same
                            // list with the fixed arguments "1" and "3".
                            string activityList = string.Join(",", moreCrmActivities.Select(x => x.Recno.ToString()).ToList());
                            if (activityList == null)
                            {
                                activityList = "0";
                            }
                            GetCrmActivityRepository().onDeleteActivityByRecNos(activityList);
                            GetCrmTimeLineLogRepository().onDeleteActivityByRecNos(activityList,"1","3");


                            // Regeneration follows the deletion and runs only when later rows
                            // existed. It inserts new occurrences from this activity's current
                            // repeat settings and moves its Duedate as it goes.
                            CrmActivityRepeated(crmActivity);
                        }
                    }
                }
                else if (crmActivity.isReminderFlagAllUpcomingActivity > 0)
                {
                    // With the reminder option instead, the reminder settings are pushed to every
                    // series row due after the stored due date. The series is read with a
                    // different repository method from the one the repeat branch uses.
                    List<Crmactivity> crmActivities = GetCrmActivityRepository().GetByMasterCrmActivityRecNoAndSupplierRecNo(crmActivityMasterRecNo);

                    if (crmActivities != null && crmActivities.Count > 0)
                    {
                        // This is a lifted comparison on nullable dates, so a row or stored record
                        // without a due date never counts as later.
                        List<Crmactivity> moreCrmActivities = crmActivities.Where(x => x.Duedate > dbCrmActivity.Duedate).ToList();
                        if (moreCrmActivities != null && moreCrmActivities.Count > 0)
                        {
                            foreach (var moreCrmActivity in moreCrmActivities)
                            {
                              
                                // A null deal on the edited record is logged as deal 0, and the
                                // creation date passed to the log is null.
                                long dealRecNo = crmActivity.Dealrecno == null ? 0 : Convert.ToInt64(crmActivity.Dealrecno);
                                string creationDate = null;
                                long refRecNo = moreCrmActivity.Recno;
                                string refRecNoDescription = moreCrmActivity.Subject;
                                int logNameRecNo = (int)CrmLogName.ActivityTextUpdated;
                                // Task maps to the Task log type and text, and Meeting maps to
                                // Meeting. Everything else gets the Call type and the "Call
                                // Updated " text, and here that can only be Actionitem, since only
                                // tasks and action items reach this method.
                                int refRecRefRecNoTypeRecNo = (int)(crmActivity.Recordtype == (int)CrmActivityRecordType.Task ? CrmRefRecRefrecnoType.Task : crmActivity.Recordtype == (int)CrmActivityRecordType.Meeting ? CrmRefRecRefrecnoType.Meeting : CrmRefRecRefrecnoType.Call);
                                string logText = crmActivity.Recordtype == (int)CrmActivityRecordType.Task ? "Task Updated " : crmActivity.Recordtype == (int)CrmActivityRecordType.Meeting ? "Meeting Updated " : "Call Updated ";

                                string logDesc = null;
                                // The reminder notify, day and day-type values are written to each
                                // later row even when they did not change.
                                GetCrmActivityRepository().UpdateRemainderByCrmActivityRecNo(moreCrmActivity.Recno, crmActivity.Remindernotify, crmActivity.Onreminderday, crmActivity.Onreminderdaytype);
                                if (dbCrmActivity.Reminderdate != crmActivity.Reminderdate)
                                {
                                    // A log description is built only when the reminder date
                                    // changed, in the form Reminder from <b>old</b> to <b>new</b>.
                                    // Dates are formatted dd/MM/yyyy h:mm tt, and "Blank Value"
                                    // stands in for a missing old date. logDesc is still null
                                    // here, so the first branch of the conditional is the one
                                    // taken.
                                    logDesc = logDesc == null ? @"Reminder from "+@"<b>" + (dbCrmActivity.Reminderdate !=null ? Convert.ToDateTime(dbCrmActivity.Reminderdate).ToString("dd/MM/yyyy h:mm tt") : "Blank Value") + "</b>" + " to " + @"<b>" + Convert.ToDateTime(crmActivity.Reminderdate).ToString("dd/MM/yyyy h:mm tt") + "</b>" : logDesc + "<br/>" + @"Reminder from " + @"<b>" + (dbCrmActivity.Reminderdate != null ? Convert.ToDateTime(dbCrmActivity.Reminderdate).ToString("dd/MM/yyyy h:mm tt") : "Blank Value") + "</b>" + " to " + @"<b>" + Convert.ToDateTime(crmActivity.Reminderdate).ToString("dd/MM/yyyy h:mm tt") + "</b>";
                                }

                                if (logDesc != null)
                                {
                                    // One timeline entry is written for each later row, through a
                                    // repository built on the same _ctx that holds the open
                                    // transaction.
                                    new CrmtimelinelogRepository(_ctx).OnSavecrmactivityLog(dealRecNo, creationDate, refRecNo, refRecNoDescription, logNameRecNo, refRecRefRecNoTypeRecNo, logText, 0, logDesc);
                                }
                            }
                        }
                    }
                }

            // A fresh entity is built for the write. Identity, series links, creator, creation
            // date, duration, outcome and minutes text come from the stored row, and everything
            // else comes from the edit. The due date is the value captured before regeneration, or
            // now when that was null. Properties not listed, such as Enddate and Endtime, keep the
            // new object's defaults.
            Crmactivity crmActivityNew = new()
            {
                Recno = dbCrmActivity.Recno,

                CustCode = crmActivity.CustCode,
                customerName = crmActivity.customerName,

                Contactrecno = crmActivity.Contactrecno,
                contactName = crmActivity.contactName,

                Mastercrmactivityrecno = dbCrmActivity.Mastercrmactivityrecno,


                Leadrecno = crmActivity.Leadrecno,
                leadByName = crmActivity.leadByName,

                Dealrecno = crmActivity.Dealrecno,
                dealByName = crmActivity.dealByName,

                Subject = crmActivity.Subject,
                Location = crmActivity.Location,
                Duedate = dueDate == null ? LocalDateTime.FromDateTime(DateTime.Now) : dueDate,
                Relatedto = crmActivity.Relatedto,
                Status = crmActivity.Status,
                Priority = crmActivity.Priority,
                Reminderflag = crmActivity.Reminderflag,
                Reminderdate = crmActivity.Reminderdate,
                Remindertime = crmActivity.Remindertime,
                Remindertype = crmActivity.Remindertype,
                Remindernotify = crmActivity.Remindernotify,
                Repeatflag = crmActivity.Repeatflag,
                Repeattype = crmActivity.Repeattype,
                Repeatends = crmActivity.Repeatends,
                Description = crmActivity.Description,
                Recordtype = crmActivity.Recordtype,
                Isallday = crmActivity.Isallday,
                Startdate = crmActivity.Startdate,
                Starttime = crmActivity.Starttime,
                Meetingparticipants = crmActivity.Meetingparticipants,
                Meetingparticipantreminder = crmActivity.Meetingparticipantreminder,
                Activitypurpose = crmActivity.Activitypurpose,
                Frequency = crmActivity.Frequency,
                Repeatedtimes = crmActivity.Repeatedtimes,
                Repeateddate = crmActivity.Repeateddate,
                Frequencweekonday = crmActivity.Frequencweekonday,
                Frequenceveryonday = crmActivity.Frequenceveryonday,
                Frequenceveryontype = crmActivity.Frequenceveryontype,
                Repeatonday = crmActivity.Repeatonday,
                Repeatonmonth = crmActivity.Repeatonmonth,
                Repeatonweek = crmActivity.Repeatonweek,
                Repeatonweekdayofmonth = crmActivity.Repeatonweekdayofmonth,
                Repeatonweekmonthofyear = crmActivity.Repeatonweekmonthofyear,
                Repeateveryondayflag = crmActivity.Repeateveryondayflag,
                Repeateveryweekofday = crmActivity.Repeateveryweekofday,
                RelatedActivityRecno = dbCrmActivity.RelatedActivityRecno,
               Ownerrecno = crmActivity.Ownerrecno,
                ownerName =crmActivity.ownerName,

                Onreminderdaytype =crmActivity.Onreminderdaytype,
                Onreminderday =crmActivity.Onreminderday,
                Createdbyuser = dbCrmActivity.Createdbyuser,
                Creationdate = dbCrmActivity.Creationdate,

                Durationmin = dbCrmActivity.Durationmin,
                Outcomeselected = dbCrmActivity.Outcomeselected,
                Activityminutes = dbCrmActivity.Activityminutes,
                Modifiedbyuser = crmActivity.Modifiedbyuser,
                Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now)
            };
            // EXECUTE > Update CRM Activity with new values
            GetCrmActivityRepository().Update(crmActivityNew, dbCrmActivity);
        }

        /// <summary>
        /// Meetings carry edits across the series row by row instead of deleting and regenerating
        /// rows, then write the edited record itself.
        /// </summary>
        private void OnRepeat_Meeting(Crmactivity crmActivity, Crmactivity dbCrmActivity)
        {
            // ENRICH
            crmActivity.Modifiedbyuser = _signedInUserPrivilege.userId;
            crmActivity.Lastupdateddate =LocalDateTime.FromDateTime(DateTime.Now);

            // Series propagation requires the flag to be exactly 1, which is stricter than the
            // greater-than-zero test in onRepeat_Task, and it also needs a stored row to compare
            // with.
            if (crmActivity.isRepeatFlagAllUpcomingActivity == 1 && dbCrmActivity != null && crmActivity.isRepeatFlagAllUpcomingActivity == 1)
            {
                // The master key is resolved as in onRepeat_Task.
                long crmActivityMasterRecNo = crmActivity.Mastercrmactivityrecno;
                if (crmActivityMasterRecNo == 0)
                {
                    crmActivityMasterRecNo = crmActivity.Recno;
                }

                // Returns the series rows created after this record's creation date, which Update
                // copied from the stored row.
                List<Crmactivity> crmActivities = GetCrmActivityRepository().GetByMasterCrmActivityRecNoAndSupplierRecNoAfterCreationDate(crmActivityMasterRecNo, Convert.ToDateTime(crmActivity.Creationdate));

                if (crmActivities != null && crmActivities.Count > 0)
                {
                    foreach (var item in crmActivities)
                    {
                        // If the edited start differs from the stored one, each row starts from
                        // the edited start; otherwise it keeps its own. The end date follows the
                        // same rule.
                        DateTime? meetingStartDate = Convert.ToDateTime(dbCrmActivity.Startdate != crmActivity.Startdate ? crmActivity.Startdate : item.Startdate);
                        DateTime? meetingEndDate = Convert.ToDateTime(dbCrmActivity.Enddate != crmActivity.Enddate ? crmActivity.Enddate : item.Enddate);

                        if (crmActivity.Repeatflag == (int)DBYesNoOption.Yes)
                        {
                            // Only in a repeating series whose start or end changed are the dates
                            // moved one repeat step forward. Daily or custom Days moves one day,
                            // Weekly or custom WeekDay seven days, Monthly or custom Month one
                            // month, and Yearly or custom Year one year. For example, a daily
                            // series whose start is edited to 10:00 on day D gives each row 10:00
                            // on day D+1.
                            if (dbCrmActivity.Startdate != crmActivity.Startdate || dbCrmActivity.Enddate != crmActivity.Enddate)
                            {
                                // The step ignores the interval settings; it is always a single
                                // unit of the repeat type.
                                if (crmActivity.Repeattype == (int)CrmActivityRepeatsName.Daily)
                                {
                                    meetingStartDate = Convert.ToDateTime(meetingStartDate).AddDays(1);
                                    meetingEndDate = Convert.ToDateTime(meetingEndDate).AddDays(1);
                                }

                                if (crmActivity.Repeattype == (int)CrmActivityRepeatsName.Weekly)
                                {
                                    meetingStartDate = Convert.ToDateTime(meetingStartDate).AddDays(7);
                                    meetingEndDate = Convert.ToDateTime(meetingEndDate).AddDays(7);

                                }
                                if (crmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly)
                                {
                                    meetingStartDate = Convert.ToDateTime(meetingStartDate).AddMonths(1);
                                    meetingEndDate = Convert.ToDateTime(meetingEndDate).AddMonths(1);
                                }

                                if (crmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly)
                                {
                                    meetingStartDate = Convert.ToDateTime(meetingStartDate).AddYears(1);
                                    meetingEndDate = Convert.ToDateTime(meetingEndDate).AddYears(1);

                                }

                                // Custom repeats choose the step by Frequency, using the same four
                                // units.
                                if (crmActivity.Repeattype == (int)CrmActivityRepeatsName.Custom)
                                {
                                    if (crmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Days)
                                    {
                                        meetingStartDate = Convert.ToDateTime(meetingStartDate).AddDays(1);
                                        meetingEndDate = Convert.ToDateTime(meetingEndDate).AddDays(1);
                                    }
                                    if (crmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay)
                                    {
                                        meetingStartDate = Convert.ToDateTime(meetingStartDate).AddDays(7);
                                        meetingEndDate = Convert.ToDateTime(meetingEndDate).AddDays(7);
                                    }
                                    if (crmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month)
                                    {
                                        meetingStartDate = Convert.ToDateTime(meetingStartDate).AddMonths(1);
                                        meetingEndDate = Convert.ToDateTime(meetingEndDate).AddMonths(1);
                                    }
                                    if (crmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year)
                                    {
                                        meetingStartDate = Convert.ToDateTime(meetingStartDate).AddYears(1);
                                        meetingEndDate = Convert.ToDateTime(meetingEndDate).AddYears(1);
                                    }
                                }
                            }
                        }
                        // Each field takes the edited value only when the edit differs from the
                        // stored record, so a value already changed on an individual row survives
                        // an unrelated edit. Location is the exception: an empty edited location
                        // clears it on every row.
                        item.Subject = dbCrmActivity.Subject != crmActivity.Subject ? crmActivity.Subject : item.Subject;
                        item.Location = !string.IsNullOrEmpty(crmActivity.Location) ? dbCrmActivity.Location != crmActivity.Location ? crmActivity.Location : item.Location : "";
                        item.Isallday = dbCrmActivity.Isallday != crmActivity.Isallday ? crmActivity.Isallday : item.Isallday;
                        item.Startdate =LocalDateTime.FromDateTime(Convert.ToDateTime(meetingStartDate));
                        item.Starttime = dbCrmActivity.Starttime != crmActivity.Starttime ? crmActivity.Starttime : item.Starttime;
                        item.Enddate =LocalDateTime.FromDateTime(Convert.ToDateTime(meetingEndDate));
                        item.Endtime = dbCrmActivity.Endtime != crmActivity.Endtime ? crmActivity.Endtime : item.Endtime;
                        item.Ownerrecno = dbCrmActivity.Ownerrecno != crmActivity.Ownerrecno ? crmActivity.Ownerrecno : item.Ownerrecno;
                        item.Meetingparticipants = dbCrmActivity.Meetingparticipants != crmActivity.Meetingparticipants ? crmActivity.Meetingparticipants : item.Meetingparticipants;
                        item.Leadrecno = dbCrmActivity.Leadrecno != crmActivity.Leadrecno ? crmActivity.Leadrecno : item.Leadrecno;
                        item.Contactrecno = dbCrmActivity.Contactrecno != crmActivity.Contactrecno ? crmActivity.Contactrecno : item.Contactrecno;
                        item.Relatedto = dbCrmActivity.Relatedto != crmActivity.Relatedto ? crmActivity.Relatedto : item.Relatedto;
                        item.Dealrecno = dbCrmActivity.Dealrecno != crmActivity.Dealrecno ? crmActivity.Dealrecno : item.Dealrecno;
                        item.CustCode = dbCrmActivity.CustCode != crmActivity.CustCode ? crmActivity.CustCode : item.CustCode;
                        item.Description = dbCrmActivity.Description != crmActivity.Description ? crmActivity.Description : item.Description;
                        // Every row takes the edited record's last-update time, set at the top of
                        // this method.
                        item.Lastupdateddate = crmActivity.Lastupdateddate;

                        // Each row is written with the stored master copy as the comparison
                        // record.
                        GetCrmActivityRepository().Update(item, dbCrmActivity);

                    }
                }
            }


            // EXECUTE > Update CRM Activity with new values
            GetCrmActivityRepository().Update(crmActivity, dbCrmActivity);
        }

        /// <summary>
        /// Calls have no series handling; only the audit fields are refreshed before the write.
        /// </summary>
        private void OnRepeat_Call(Crmactivity crmActivity, Crmactivity dbCrmActivity)
        {
            // ENRICH
            crmActivity.Modifiedbyuser = _signedInUserPrivilege.userId;
            crmActivity.Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now);
            // EXECUTE > Update CRM Activity with new values
            GetCrmActivityRepository().Update(crmActivity, dbCrmActivity);
        }




        /// <summary>
        /// Chooses the generator family by repeat type. The four fixed types share the end-rule
        /// dispatcher, Custom goes through the frequency dispatcher, and any other repeat type
        /// generates nothing. The argument is the edited activity, whose dates and master number
        /// the generators overwrite.
        /// </summary>
        private void CrmActivityRepeated(Crmactivity dbCrmActivity)
        {
            switch (dbCrmActivity.Repeattype)
            {
                case (int)CrmActivityRepeatsName.Daily:
                    OnRepeatGenerate(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsName.Weekly:
                    OnRepeatGenerate(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsName.Monthly:
                    OnRepeatGenerate(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsName.Yearly:
                    OnRepeatGenerate(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsName.Custom:
                    OnCustomGenerate(dbCrmActivity);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Selects the loop by how the series ends: never (up to the year cap), after a count, or
        /// on a date. An unknown end rule generates nothing.
        /// </summary>
        private void OnRepeatGenerate(Crmactivity dbCrmActivity)
        {
            switch (dbCrmActivity.Repeatends)
            {
                case (int)CrmActivityRepeatsEnds.Never:
                    onRepeat_Never(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsEnds.AfterTimes:
                    onRepeat_AfterTimes(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsEnds.OnDate:
                    onRepeat_OnDate(dbCrmActivity);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Every known frequency goes to the same end-rule dispatcher, and each loop checks the
        /// frequency again on every pass. An unknown frequency generates nothing.
        /// </summary>
        private void OnCustomGenerate(Crmactivity dbCrmActivity)
        {
            switch (dbCrmActivity.Frequency)
            {
                case (int)CrmActivityRepeatsFrequency.Days:
                    onRepeatCustom_Frequency(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsFrequency.WeekDay:
                    onRepeatCustom_Frequency(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsFrequency.Month:
                    onRepeatCustom_Frequency(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsFrequency.Year:
                    onRepeatCustom_Frequency(dbCrmActivity);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Meeting counterpart of OnCustomGenerate, reached from CrmActivityMeetingRepeated; its
        /// loops move Startdate and Enddate instead of Duedate.
        /// </summary>
        private void OnCustomMeetingGenerate(Crmactivity dbCrmActivity)
        {
            switch (dbCrmActivity.Frequency)
            {
                case (int)CrmActivityRepeatsFrequency.Days:
                    onRepeatCustomMeeting_Frequency(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsFrequency.WeekDay:
                    onRepeatCustomMeeting_Frequency(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsFrequency.Month:
                    onRepeatCustomMeeting_Frequency(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsFrequency.Year:
                    onRepeatCustomMeeting_Frequency(dbCrmActivity);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// End-rule dispatch for custom task repeats, parallel to OnRepeatGenerate.
        /// </summary>
        private void onRepeatCustom_Frequency(Crmactivity dbCrmActivity)
        {
            switch (dbCrmActivity.Repeatends)
            {
                case (int)CrmActivityRepeatsEnds.Never:
                    onRepeatCustom_Never(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsEnds.AfterTimes:
                    onRepeatCustom_AfterTimes(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsEnds.OnDate:
                    onRepeatCustom_OnDate(dbCrmActivity);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// End-rule dispatch for custom meeting repeats, parallel to onRepeatCustom_Frequency.
        /// </summary>
        private void onRepeatCustomMeeting_Frequency(Crmactivity dbCrmActivity)
        {
            switch (dbCrmActivity.Repeatends)
            {
                case (int)CrmActivityRepeatsEnds.Never:
                    onRepeatCustomMeeting_Never(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsEnds.AfterTimes:
                    onRepeatCustomMeeting_AfterTimes(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsEnds.OnDate:
                    onRepeatCustomMeeting_OnDate(dbCrmActivity);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Generates occurrences after the current due date, stepping by interval months for
        /// Monthly, interval years for Yearly and interval days otherwise. It stops before
        /// intervalYear years past the original due date. For example, interval 7 with intervalYear
        /// 1 creates rows from day D+7 up to the last step before D plus one year. A zero or
        /// negative interval never reaches the cap.
        /// </summary>
        private void onRepeat_Never(Crmactivity dbCrmActivity)
        {
            DateTime repeatDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(dbCrmActivity.Duedate).AddMonths(dbCrmActivity.interval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.interval) : Convert.ToDateTime(dbCrmActivity.Duedate).AddDays(dbCrmActivity.interval);
            DateTime maxRepeatDate = Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.intervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;
            // Each pass overwrites Duedate, Mastercrmactivityrecno and Creationdate on the same
            // object and calls Create with it. Every created row carries the master's Recno, and
            // the object ends up holding the last occurrence's date.
            while (repeatDate < maxRepeatDate)
            {
                dbCrmActivity.Duedate = LocalDateTime.FromDateTime(repeatDate);
                dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                GetCrmActivityRepository().Create(dbCrmActivity);
                repeatDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(repeatDate).AddMonths(dbCrmActivity.interval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(repeatDate).AddYears(dbCrmActivity.interval) : Convert.ToDateTime(repeatDate).AddDays(dbCrmActivity.interval);
            }
        }

        /// <summary>
        /// Works like onRepeat_Never, but the counter rises before each insert and stops when it
        /// equals Repeatedtimes. That makes Repeatedtimes - 1 new rows, or Repeatedtimes in all
        /// with the original; for example, 4 gives three new rows. A Repeatedtimes of 0 or less
        /// never matches, so the year cap alone stops the loop.
        /// </summary>
        private void onRepeat_AfterTimes(Crmactivity dbCrmActivity)
        {
            int repeatCount = 0;
            DateTime repeatDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(dbCrmActivity.Duedate).AddMonths(dbCrmActivity.interval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.interval) : Convert.ToDateTime(dbCrmActivity.Duedate).AddDays(dbCrmActivity.interval);
            DateTime maxRepeatDate = Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.intervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;
            while (repeatDate < maxRepeatDate)
            {
                repeatCount = repeatCount + 1;
                if (repeatCount == dbCrmActivity.Repeatedtimes)
                {
                    break;
                }
                dbCrmActivity.Duedate = LocalDateTime.FromDateTime(repeatDate);

                dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                GetCrmActivityRepository().Create(dbCrmActivity);
                repeatDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(repeatDate).AddMonths(dbCrmActivity.interval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(repeatDate).AddYears(dbCrmActivity.interval) : Convert.ToDateTime(repeatDate).AddDays(dbCrmActivity.interval);
            }
        }


        /// <summary>
        /// Works like onRepeat_Never, but stops before the first step whose calendar day is after
        /// Repeateddate's calendar day, so an occurrence on that day itself is still created. The
        /// year cap still applies if Repeateddate lies beyond it.
        /// </summary>
        private void onRepeat_OnDate(Crmactivity dbCrmActivity)
        {
            int repeatCount = 0;
            DateTime repeatDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(dbCrmActivity.Duedate).AddMonths(dbCrmActivity.interval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.interval) : Convert.ToDateTime(dbCrmActivity.Duedate).AddDays(dbCrmActivity.interval);
            DateTime maxRepeatDate = Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.intervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;
            int days = Convert.ToInt16((Convert.ToDateTime(dbCrmActivity.Repeateddate) - Convert.ToDateTime(dbCrmActivity.Duedate)).TotalDays);
            while (repeatDate < maxRepeatDate)
            {
                if (repeatDate.Date > Convert.ToDateTime(dbCrmActivity.Repeateddate).Date)
                {
                    break;
                }
                dbCrmActivity.Duedate = LocalDateTime.FromDateTime(repeatDate);

                dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                GetCrmActivityRepository().Create(dbCrmActivity);
                repeatDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(repeatDate).AddMonths(dbCrmActivity.interval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(repeatDate).AddYears(dbCrmActivity.interval) : Convert.ToDateTime(repeatDate).AddDays(dbCrmActivity.interval);
                repeatCount = repeatCount + 1;
            }
        }


        /// <summary>
        /// Custom task repeats. The first step is the due date plus customInterval months for
        /// Month, years for Year or days for Days. For WeekDay it is the due date itself, because
        /// the first weekday entry of the first week is skipped below. The loop runs until
        /// customIntervalYear years after the original due date.
        /// </summary>
        private void onRepeatCustom_Never(Crmactivity dbCrmActivity)
        {
            int repeatCount = 0;
            DateTime repeatDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? Convert.ToDateTime(dbCrmActivity.Duedate).AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.customInterval) : (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay ? Convert.ToDateTime(dbCrmActivity.Duedate) : Convert.ToDateTime(dbCrmActivity.Duedate).AddDays(dbCrmActivity.customInterval));
            DateTime maxRepeatDate = Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.customIntervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;

            while (repeatDate < maxRepeatDate)
            {
                // Days frequency creates one row per step.
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Days)
                {
                    dbCrmActivity.Duedate = LocalDateTime.FromDateTime(repeatDate);
                    dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                    dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                    GetCrmActivityRepository().Create(dbCrmActivity);
                }
                // Split always returns at least one element, so the length test passes for any
                // non-null list. The weekday list is then walked as offsets from the step date.
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay && dbCrmActivity.Repeateveryweekofday.Split(',').Length > 0)
                {
                    // Offsets are the differences between consecutive weekday numbers: with
                    // "2,4,6" and step date R, the dates are R, R+2 and R+4. The list must be
                    // ascending for the offsets to move forward.
                    int currentValue = 0, previousValue = 0;
                    DateTime currentDates = repeatDate;
                    string[] weekDays = dbCrmActivity.Repeateveryweekofday.Split(',');
                    for (int i = 0; i < weekDays.Length; i++)
                    {
                        currentValue = Convert.ToInt32(weekDays[i]);
                        Crmactivity crmActivity = new Crmactivity();
                        // crmActivity refers to the same object as dbCrmActivity, so setting its
                        // Duedate changes the object that the outer loop also reads.
                        crmActivity = dbCrmActivity;
                        crmActivity.Duedate = LocalDateTime.FromDateTime(previousValue == 0 ? currentDates : currentDates.AddDays(Convert.ToInt32(currentValue - previousValue)));
                        // repeatCount counts weekday entries across all steps, so only the very
                        // first entry of the first week is skipped, since it falls on the existing
                        // record's date.
                        if (repeatCount != 0)
                        {
                            crmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                            crmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                            GetCrmActivityRepository().Create(crmActivity);
                        }
                        // currentDates carries the last date forward within the week. It restarts
                        // from the step date on the next outer pass, which has moved on by
                        // customInterval days.
                        currentDates = previousValue == 0 ? currentDates : currentDates.AddDays(Convert.ToInt32(currentValue - previousValue));
                        previousValue = currentValue;
                        repeatCount++;
                    }
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month)
                {
                    // Day-of-month option: the day is clamped to the month's length, so day 31 in
                    // a 30-day month gives the 30th. A null day becomes 0, which DateTime rejects.
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        int month = repeatDate.Month;
                        int year = repeatDate.Year;
                        int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month))));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    // Weekday-of-month option: Repeatonweekdayofmonth counts from 1 for Sunday,
                    // hence the minus one to reach DayOfWeek, and Repeatonweek gives the
                    // occurrence passed to NthOf.
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(NthOf(repeatDate, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                }
                // Yearly custom repeats use the stored month and day in each step's year. Unlike
                // the monthly branch, the day is not clamped, so day 31 in a 30-day month, or a
                // null month or day that becomes 0, makes DateTime throw.
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year)
                {
                    int month = dbCrmActivity.Repeatonweekmonthofyear == null ? 0 : Convert.ToInt32(dbCrmActivity.Repeatonweekmonthofyear);
                    int year = repeatDate.Year;
                    int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(new DateTime(year, month, day));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    // With the weekday option, NthOf uses only the month and year of this date,
                    // but the day must still be valid for the DateTime to be built.
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        DateTime date = new DateTime(year, month, day);
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(NthOf(date, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }

                }

                // Steps by customInterval months for Month, years for Year, and days otherwise,
                // including WeekDay, where an interval of 7 moves one week at a time.
                repeatDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? repeatDate.AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? repeatDate.AddYears(dbCrmActivity.customInterval) : repeatDate.AddDays(dbCrmActivity.customInterval);

            }
        }


        /// <summary>
        /// Returns the Occurrence-th date in CurDate's month that falls on Day. For example,
        /// Occurrence 2 with Monday in a month that starts on a Wednesday gives the 13th.
        /// </summary>
        public DateTime NthOf(DateTime CurDate, int Occurrence, DayOfWeek Day)
        {

            DateTime firstOfTheMonth = new DateTime(CurDate.Year, CurDate.Month, 1);
            // Moving from the first of the month by Day minus its weekday can land before the 1st.
            // In the example, Monday (1) minus Wednesday (3) is -2, which is two days before the
            // month starts.
            DateTime firstMatchingDayOfTheMonth =
                firstOfTheMonth.DayOfWeek == Day ?
                firstOfTheMonth :
                firstOfTheMonth.AddDays((int)Day - (int)firstOfTheMonth.DayOfWeek);
            // That backward landing is one week short, so one extra week is added: Occurrence 2
            // becomes 3, and -2 plus 14 days gives the 13th. Nothing keeps the result inside the
            // month, so a fifth occurrence in a month with four such days returns a date in the
            // next month.
            if (firstMatchingDayOfTheMonth < firstOfTheMonth)
            {
                Occurrence = Occurrence + 1;
            }
            return firstMatchingDayOfTheMonth.AddDays(7 * (Occurrence - 1));
        }

        /// <summary>
        /// Custom task repeats that end after a count. The counter counts outer steps, not inserted
        /// rows, and stops when it reaches Repeatedtimes, so a WeekDay step can still insert
        /// several rows. repeatCountDays separately skips the first weekday entry, as repeatCount
        /// does in onRepeatCustom_Never.
        /// </summary>
        private void onRepeatCustom_AfterTimes(Crmactivity dbCrmActivity)
        {
            int repeatCount = 0;
            int repeatCountDays = 0;

            DateTime repeatDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? Convert.ToDateTime(dbCrmActivity.Duedate).AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.customInterval) : (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay ? Convert.ToDateTime(dbCrmActivity.Duedate) : Convert.ToDateTime(dbCrmActivity.Duedate).AddDays(dbCrmActivity.customInterval));
            DateTime maxRepeatDate = Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.customIntervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;
            while (repeatDate < maxRepeatDate)
            {

                repeatCount = repeatCount + 1;
                if (repeatCount == dbCrmActivity.Repeatedtimes)
                {
                    break;
                }


                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Days)
                {
                    dbCrmActivity.Duedate = LocalDateTime.FromDateTime(repeatDate);

                    dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                    dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                    GetCrmActivityRepository().Create(dbCrmActivity);
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay && dbCrmActivity.Repeateveryweekofday.Split(',').Length > 0)
                {
                    int currentValue = 0, previousValue = 0;
                    DateTime currentDates = repeatDate;
                    string[] weekDays = dbCrmActivity.Repeateveryweekofday.Split(',');
                    for (int i = 0; i < weekDays.Length; i++)
                    {
                        currentValue = Convert.ToInt32(weekDays[i]);
                        Crmactivity crmActivity = new Crmactivity();
                        crmActivity = dbCrmActivity;
                        crmActivity.Duedate = LocalDateTime.FromDateTime(previousValue == 0 ? currentDates : currentDates.AddDays(Convert.ToInt32(currentValue - previousValue)));
                        if (repeatCountDays != 0)
                        {
                            crmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                            crmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                            GetCrmActivityRepository().Create(crmActivity);
                        }
                        currentDates = previousValue == 0 ? currentDates : currentDates.AddDays(Convert.ToInt32(currentValue - previousValue));
                        previousValue = currentValue;
                        repeatCountDays++;
                    }
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month)
                {
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        int month = repeatDate.Month;
                        int year = repeatDate.Year;
                        int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month))));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(NthOf(repeatDate, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year)
                {
                    int month = dbCrmActivity.Repeatonweekmonthofyear == null ? 0 : Convert.ToInt32(dbCrmActivity.Repeatonweekmonthofyear);
                    int year = repeatDate.Year;
                    int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(new DateTime(year, month, day));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        DateTime date = new DateTime(year, month, day);
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(NthOf(date, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }

                }

                repeatDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? repeatDate.AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? repeatDate.AddYears(dbCrmActivity.customInterval) : repeatDate.AddDays(dbCrmActivity.customInterval);

            }
        }

        /// <summary>
        /// Custom task repeats that end on a date. The loop also stops when the step count equals
        /// Repeatedtimes, checked before any insert with the counter starting at 0, so a
        /// Repeatedtimes of 0 creates nothing and 3 allows three steps.
        /// </summary>
        private void onRepeatCustom_OnDate(Crmactivity dbCrmActivity)
        {
            int repeatCount = 0;
            int repeatCountDays = 0;
            int days = 0;

            // Unlike the other custom task loops, WeekDay here starts customInterval days after
            // the due date instead of at it.
            DateTime repeatDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? Convert.ToDateTime(dbCrmActivity.Duedate).AddMonths(dbCrmActivity.customInterval) : (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.customInterval) : Convert.ToDateTime(dbCrmActivity.Duedate).AddDays(dbCrmActivity.customInterval));
            DateTime maxRepeatDate = Convert.ToDateTime(dbCrmActivity.Duedate).AddYears(dbCrmActivity.customIntervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;
            days = Convert.ToInt16((Convert.ToDateTime(dbCrmActivity.Repeateddate) - Convert.ToDateTime(dbCrmActivity.Duedate)).TotalDays);

            while (repeatDate < maxRepeatDate)
            {

                // An occurrence on Repeateddate's calendar day is still created; only later days
                // stop the loop.
                if (repeatDate.Date > Convert.ToDateTime(dbCrmActivity.Repeateddate).Date)
                {
                    break;
                }
                if (repeatCount == dbCrmActivity.Repeatedtimes)
                {
                    break;
                }


                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Days)
                {
                    dbCrmActivity.Duedate = LocalDateTime.FromDateTime(repeatDate);

                    dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                    dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                    GetCrmActivityRepository().Create(dbCrmActivity);
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay && dbCrmActivity.Repeateveryweekofday.Split(',').Length > 0)
                {
                    int currentValue = 0, previousValue = 0;
                    DateTime currentDates = repeatDate;
                    string[] weekDays = dbCrmActivity.Repeateveryweekofday.Split(',');
                    for (int i = 0; i < weekDays.Length; i++)
                    {
                        currentValue = Convert.ToInt32(weekDays[i]);
                        Crmactivity crmActivity = new Crmactivity();
                        crmActivity = dbCrmActivity;
                        crmActivity.Duedate = previousValue == 0 ? LocalDateTime.FromDateTime(currentDates) : LocalDateTime.FromDateTime(currentDates.AddDays(Convert.ToInt32(currentValue - previousValue)));
                        if (repeatCountDays != 0)
                        {
                            crmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                            crmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                            GetCrmActivityRepository().Create(crmActivity);
                        }
                        currentDates = previousValue == 0 ? currentDates : currentDates.AddDays(Convert.ToInt32(currentValue - previousValue));
                        previousValue = currentValue;
                        repeatCountDays++;
                    }
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month)
                {
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        int month = repeatDate.Month;
                        int year = repeatDate.Year;
                        int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month))));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(NthOf(repeatDate, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year)
                {
                    int month = dbCrmActivity.Repeatonweekmonthofyear == null ? 0 : Convert.ToInt32(dbCrmActivity.Repeatonweekmonthofyear);
                    int year = repeatDate.Year;
                    int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(new DateTime(year, month, day));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        DateTime date = new DateTime(year, month, day);
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Duedate = LocalDateTime.FromDateTime(NthOf(date, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }

                }

                repeatDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? repeatDate.AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? repeatDate.AddYears(dbCrmActivity.customInterval) : repeatDate.AddDays(dbCrmActivity.customInterval);
                repeatCount = repeatCount + 1;
            }
        }

        #region Meeting

        /// <summary>
        /// Meeting counterpart of CrmActivityRepeated; the generators it reaches shift Startdate
        /// and Enddate together instead of Duedate.
        /// </summary>
        private void CrmActivityMeetingRepeated(Crmactivity dbCrmActivity)
        {
            switch (dbCrmActivity.Repeattype)
            {
                case (int)CrmActivityRepeatsName.Daily:
                    OnRepeatMeetingGenerate(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsName.Weekly:
                    OnRepeatMeetingGenerate(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsName.Monthly:
                    OnRepeatMeetingGenerate(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsName.Yearly:
                    OnRepeatMeetingGenerate(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsName.Custom:
                    OnCustomMeetingGenerate(dbCrmActivity);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// End-rule dispatch for the four fixed meeting repeat types.
        /// </summary>
        private void OnRepeatMeetingGenerate(Crmactivity dbCrmActivity)
        {
            switch (dbCrmActivity.Repeatends)
            {
                case (int)CrmActivityRepeatsEnds.Never:
                    onRepeatMeeting_Never(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsEnds.AfterTimes:
                    onRepeatMeeting_AfterTimes(dbCrmActivity);
                    break;
                case (int)CrmActivityRepeatsEnds.OnDate:
                    onRepeatMeeting_OnDate(dbCrmActivity);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shifts start and end by meetingInterval months, years or days, as the repeat type says.
        /// The cap is intervalYear years after the original start and, unlike the task loops, is
        /// inclusive, so an occurrence landing exactly on the cap is created.
        /// </summary>
        private void onRepeatMeeting_Never(Crmactivity dbCrmActivity)
        {
            DateTime startDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(dbCrmActivity.Startdate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(dbCrmActivity.meetingInterval);
            DateTime endDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(dbCrmActivity.Enddate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(dbCrmActivity.Enddate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(dbCrmActivity.Enddate).AddDays(dbCrmActivity.meetingInterval);
            DateTime maxStartDate = Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.intervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;

            while (startDate <= maxStartDate)
            {
                // Start and end move together by the same step, so each row keeps the original
                // start-to-end gap.
                dbCrmActivity.Startdate = LocalDateTime.FromDateTime(startDate);
                dbCrmActivity.Enddate = LocalDateTime.FromDateTime(endDate);
                dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                GetCrmActivityRepository().Create(dbCrmActivity);
                startDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(startDate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(startDate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(startDate).AddDays(dbCrmActivity.meetingInterval);
                endDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(endDate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(endDate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(endDate).AddDays(dbCrmActivity.meetingInterval);
            }
        }

        /// <summary>
        /// Counted version: the counter rises before each insert and stops at Repeatedtimes, giving
        /// Repeatedtimes - 1 new meetings. The cap here is exclusive.
        /// </summary>
        private void onRepeatMeeting_AfterTimes(Crmactivity dbCrmActivity)
        {
            int repeatCount = 0;
            DateTime startDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(dbCrmActivity.Startdate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(dbCrmActivity.meetingInterval);
            DateTime endDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(dbCrmActivity.Enddate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(dbCrmActivity.Enddate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(dbCrmActivity.Enddate).AddDays(dbCrmActivity.meetingInterval);
            DateTime maxStartDate = Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.intervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;

            while (startDate < maxStartDate)
            {
                repeatCount = repeatCount + 1;
                if (repeatCount == dbCrmActivity.Repeatedtimes)
                {
                    break;
                }
                dbCrmActivity.Startdate = LocalDateTime.FromDateTime(startDate);
                dbCrmActivity.Enddate = LocalDateTime.FromDateTime(endDate);
                dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                GetCrmActivityRepository().Create(dbCrmActivity);
                startDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(startDate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(startDate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(startDate).AddDays(dbCrmActivity.meetingInterval);
                endDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(endDate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(endDate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(endDate).AddDays(dbCrmActivity.meetingInterval);
            }
        }


        /// <summary>
        /// Date-bounded version: stops once the start's calendar day passes Repeateddate's day,
        /// comparing against the start rather than a due date.
        /// </summary>
        private void onRepeatMeeting_OnDate(Crmactivity dbCrmActivity)
        {
            int repeatCount = 0;
            DateTime startDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(dbCrmActivity.Startdate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(dbCrmActivity.meetingInterval);
            DateTime endDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(dbCrmActivity.Enddate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(dbCrmActivity.Enddate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(dbCrmActivity.Enddate).AddDays(dbCrmActivity.meetingInterval);
            DateTime maxStartDate = Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.intervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;
            int days = Convert.ToInt16((Convert.ToDateTime(dbCrmActivity.Repeateddate) - Convert.ToDateTime(dbCrmActivity.Startdate)).TotalDays);
            while (startDate < maxStartDate)
            {
                if (startDate.Date > Convert.ToDateTime(dbCrmActivity.Repeateddate).Date)
                {
                    break;
                }
                dbCrmActivity.Startdate = LocalDateTime.FromDateTime(startDate);
                dbCrmActivity.Enddate = LocalDateTime.FromDateTime(endDate);
                dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                GetCrmActivityRepository().Create(dbCrmActivity);
                startDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(startDate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(startDate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(startDate).AddDays(dbCrmActivity.meetingInterval);
                endDate = dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Monthly ? Convert.ToDateTime(endDate).AddMonths(dbCrmActivity.meetingInterval) : dbCrmActivity.Repeattype == (int)CrmActivityRepeatsName.Yearly ? Convert.ToDateTime(endDate).AddYears(dbCrmActivity.meetingInterval) : Convert.ToDateTime(endDate).AddDays(dbCrmActivity.meetingInterval);
                repeatCount = repeatCount + 1;
            }
        }


        /// <summary>
        /// Custom meeting repeats. The meeting's length is kept in whole days, and each generated
        /// end is that many days after its start, taking the start's time of day. For example, a
        /// start at 09:00 with an end two days later at 17:00 gives days 2 and generated ends at
        /// 09:00.
        /// </summary>
        private void onRepeatCustomMeeting_Never(Crmactivity dbCrmActivity)
        {
            int repeatCount = 0;
            TimeSpan ts = Convert.ToDateTime(dbCrmActivity.Enddate) - Convert.ToDateTime(dbCrmActivity.Startdate);
            int days = ts.Days;

            DateTime startDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? Convert.ToDateTime(dbCrmActivity.Startdate).AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.customInterval) : (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay ? Convert.ToDateTime(dbCrmActivity.Startdate) : Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(dbCrmActivity.customInterval));
            DateTime maxStartDate = Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.customIntervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;

            while (startDate < maxStartDate)
            {
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Days)
                {
                    dbCrmActivity.Startdate = LocalDateTime.FromDateTime(startDate);
                    dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(startDate).AddDays(days));
                    dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                    dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                    GetCrmActivityRepository().Create(dbCrmActivity);
                }



                // Same weekday walk as onRepeatCustom_Never, moving Startdate and deriving Enddate
                // from it.
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay && dbCrmActivity.Repeateveryweekofday.Split(',').Length > 0)
                {
                    int currentValue = 0, previousValue = 0;
                    DateTime currentDates = startDate;
                    string[] weekDays = dbCrmActivity.Repeateveryweekofday.Split(',');
                    for (int i = 0; i < weekDays.Length; i++)
                    {
                        currentValue = Convert.ToInt32(weekDays[i]);
                        Crmactivity crmActivity = new Crmactivity();
                        crmActivity = dbCrmActivity;
                        crmActivity.Startdate = previousValue == 0 ? LocalDateTime.FromDateTime(currentDates) : LocalDateTime.FromDateTime(currentDates.AddDays(Convert.ToInt32(currentValue - previousValue)));
                        crmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(crmActivity.Startdate).AddDays(days));
                        if (repeatCount != 0)
                        {
                            crmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                            crmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                            GetCrmActivityRepository().Create(crmActivity);
                        }
                        currentDates = previousValue == 0 ? currentDates : currentDates.AddDays(Convert.ToInt32(currentValue - previousValue));
                        previousValue = currentValue;
                        repeatCount++;
                    }
                }

                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month)
                {
                    // Clamps the day of month as the task version does, then derives the end date
                    // from the new start.
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        int month = startDate.Month;
                        int year = startDate.Year;
                        int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month))));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(NthOf(startDate, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year)
                {
                    // Here a null or 0 month falls back to January, unlike the other yearly
                    // branches, where 0 makes DateTime throw. The day is still not clamped.
                    int month = dbCrmActivity.Repeatonweekmonthofyear == null ? 1 : Convert.ToInt32(dbCrmActivity.Repeatonweekmonthofyear) == 0 ? 1 : Convert.ToInt32(dbCrmActivity.Repeatonweekmonthofyear);
                    int year = startDate.Year;
                    int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(new DateTime(year, month, day));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        DateTime date = new DateTime(year, month, day);
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(NthOf(date, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                }
                // Advances by customInterval months, years or days, matching onRepeatCustom_Never.
                startDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? startDate.AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? startDate.AddYears(dbCrmActivity.customInterval) : startDate.AddDays(dbCrmActivity.customInterval);
            }
        }
        /// <summary>
        /// Counted custom meeting repeats: the step counter stops at Repeatedtimes before
        /// inserting, so it limits steps, and repeatCountDays skips only the first weekday entry
        /// overall.
        /// </summary>
        private void onRepeatCustomMeeting_AfterTimes(Crmactivity dbCrmActivity)
        {
            int repeatCount, days, repeatCountDays;
            repeatCount = 0;
            days = 0;
            repeatCountDays = 0;


            TimeSpan ts = Convert.ToDateTime(dbCrmActivity.Enddate) - Convert.ToDateTime(dbCrmActivity.Startdate);
            days = ts.Days;

            DateTime startDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? Convert.ToDateTime(dbCrmActivity.Startdate).AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.customInterval) : (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay ? Convert.ToDateTime(dbCrmActivity.Startdate) : Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(dbCrmActivity.customInterval));
            DateTime maxStartDate = Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.customIntervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;
            while (startDate < maxStartDate)
            {

                repeatCount = repeatCount + 1;
                if (repeatCount == dbCrmActivity.Repeatedtimes)
                {
                    break;
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Days)
                {
                    dbCrmActivity.Startdate = LocalDateTime.FromDateTime(startDate);
                    dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                    dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                    dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                    GetCrmActivityRepository().Create(dbCrmActivity);
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay && dbCrmActivity.Repeateveryweekofday.Split(',').Length > 0)
                {
                    int currentValue = 0, previousValue = 0;
                    DateTime currentDates = startDate;
                    string[] weekDays = dbCrmActivity.Repeateveryweekofday.Split(',');
                    for (int i = 0; i < weekDays.Length; i++)
                    {
                        currentValue = Convert.ToInt32(weekDays[i]);
                        Crmactivity crmActivity = new Crmactivity();
                        crmActivity = dbCrmActivity;
                        crmActivity.Startdate = previousValue == 0 ? LocalDateTime.FromDateTime(currentDates) : LocalDateTime.FromDateTime(currentDates.AddDays(Convert.ToInt32(currentValue - previousValue)));
                        crmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(crmActivity.Startdate).AddDays(days));
                        if (repeatCountDays != 0)
                        {
                            crmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                            crmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                            GetCrmActivityRepository().Create(crmActivity);
                        }
                        currentDates = previousValue == 0 ? currentDates : currentDates.AddDays(Convert.ToInt32(currentValue - previousValue));
                        previousValue = currentValue;
                        repeatCountDays++;
                    }


                }

                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month)
                {
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        int month = startDate.Month;
                        int year = startDate.Year;
                        int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month))));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(NthOf(startDate, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year)
                {
                    // This month has no fallback: null becomes 0, and DateTime then throws.
                    int month = dbCrmActivity.Repeatonweekmonthofyear == null ? 0 : Convert.ToInt32(dbCrmActivity.Repeatonweekmonthofyear);
                    int year = startDate.Year;
                    int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(new DateTime(year, month, day));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        DateTime date = new DateTime(year, month, day);
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(NthOf(date, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                }
                startDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? startDate.AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? startDate.AddYears(dbCrmActivity.customInterval) : startDate.AddDays(dbCrmActivity.customInterval);

            }

        }
        /// <summary>
        /// Date-bounded custom meeting repeats. Like onRepeatCustom_OnDate, it also stops when the
        /// step count reaches Repeatedtimes, and for WeekDay it starts customInterval days after
        /// the start.
        /// </summary>
        private void onRepeatCustomMeeting_OnDate(Crmactivity dbCrmActivity)
        {
            int repeatCount = 0;
            int days;
            TimeSpan ts = Convert.ToDateTime(dbCrmActivity.Enddate) - Convert.ToDateTime(dbCrmActivity.Startdate);
            days = ts.Days;
            int repeatCountDays = 0;
            DateTime startDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? Convert.ToDateTime(dbCrmActivity.Startdate).AddMonths(dbCrmActivity.customInterval) : (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.customInterval) : Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(dbCrmActivity.customInterval));
            DateTime maxStartDate = Convert.ToDateTime(dbCrmActivity.Startdate).AddYears(dbCrmActivity.customIntervalYear);
            long crmActivityMasterRecNo = dbCrmActivity.Recno;
            TimeSpan dsa = Convert.ToDateTime(dbCrmActivity.Repeateddate) - Convert.ToDateTime(dbCrmActivity.Startdate);
            int days1 = Convert.ToInt16(dsa.TotalDays);
            while (startDate < maxStartDate)
            {
                // Compares calendar days only, so a start on Repeateddate's day is still created.
                if (startDate.Date > Convert.ToDateTime(dbCrmActivity.Repeateddate).Date)
                {
                    break;
                }
                if (repeatCount == dbCrmActivity.Repeatedtimes)
                {
                    break;
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Days)
                {
                    dbCrmActivity.Startdate = LocalDateTime.FromDateTime(startDate);
                    dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                    dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                    dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                    GetCrmActivityRepository().Create(dbCrmActivity);
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.WeekDay && dbCrmActivity.Repeateveryweekofday.Split(',').Length > 0)
                {
                    int currentValue = 0, previousValue = 0;
                    DateTime currentDates = startDate;
                    string[] weekDays = dbCrmActivity.Repeateveryweekofday.Split(',');
                    for (int i = 0; i < weekDays.Length; i++)
                    {
                        currentValue = Convert.ToInt32(weekDays[i]);
                        Crmactivity crmActivity = new Crmactivity();
                        crmActivity = dbCrmActivity;
                        crmActivity.Startdate = previousValue == 0 ? LocalDateTime.FromDateTime(currentDates) : LocalDateTime.FromDateTime(currentDates.AddDays(Convert.ToInt32(currentValue - previousValue)));
                        crmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(crmActivity.Startdate).AddDays(days));
                        if (repeatCountDays != 0)
                        {
                            crmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                            crmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                            GetCrmActivityRepository().Create(crmActivity);
                        }
                        currentDates = previousValue == 0 ? currentDates : currentDates.AddDays(Convert.ToInt32(currentValue - previousValue));
                        previousValue = currentValue;
                        repeatCountDays++;
                    }


                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month)
                {
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        int month = startDate.Month;
                        int year = startDate.Year;
                        int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month))));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(NthOf(startDate, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                }
                if (dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year)
                {
                    int month = dbCrmActivity.Repeatonweekmonthofyear == null ? 0 : Convert.ToInt32(dbCrmActivity.Repeatonweekmonthofyear);
                    int year = startDate.Year;
                    int day = dbCrmActivity.Frequenceveryonday == null ? 0 : Convert.ToInt32(dbCrmActivity.Frequenceveryonday);
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.Yes)
                    {
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(new DateTime(year, month, day));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                    if (dbCrmActivity.Repeateveryondayflag == (int)DBYesNoOption.No)
                    {
                        DateTime date = new DateTime(year, month, day);
                        int dayOfWeek = Convert.ToInt32(dbCrmActivity.Repeatonweekdayofmonth) - 1;
                        dbCrmActivity.Startdate = LocalDateTime.FromDateTime(NthOf(date, Convert.ToInt32(dbCrmActivity.Repeatonweek), (DayOfWeek)dayOfWeek));
                        dbCrmActivity.Enddate = LocalDateTime.FromDateTime(Convert.ToDateTime(dbCrmActivity.Startdate).AddDays(days));
                        dbCrmActivity.Mastercrmactivityrecno = crmActivityMasterRecNo;
                        dbCrmActivity.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                        GetCrmActivityRepository().Create(dbCrmActivity);
                    }
                }
                startDate = dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Month ? startDate.AddMonths(dbCrmActivity.customInterval) : dbCrmActivity.Frequency == (int)CrmActivityRepeatsFrequency.Year ? startDate.AddYears(dbCrmActivity.customInterval) : startDate.AddDays(dbCrmActivity.customInterval);
                repeatCount = repeatCount + 1;
            }

        }

        #endregion

        /// <summary>
        /// function to code get crm activity notes list
        /// </summary>
        /// <param name="orderBy"></param>
        /// <param name="activityRecNo"></param>
        /// <returns></returns>
        public List<CrmActivityNote> GetCrmActivityNotesList(string orderBy, long activityRecNo)
        {
            // orderBy goes to the repository as direction text, matching the "DESC" that Create
            // passes to the same call.
            return GetCrmActivityRepository().GetCrmActivityNotesByActivityRecNo(orderBy, activityRecNo);
        }


        /// <summary>
        /// function save crm Activity notes
        /// </summary>
        /// <param name="crmactivitynote"></param>
        public void SaveCrmActivityNotes(CrmActivityNote crmactivitynote)
        {
            // VARIABLES FOR CREATING CRMACTIVITYLOG        
            long dealRecNoCrmTimeLineLog = crmactivitynote.ActivityRecNo;
            // The note's ActivityRecNo serves as the log's deal key, and the log creation date is
            // passed as null.
            string crmTimeLineLogcreationDate = null;
            // For a new note, RecNo is still 0 at this point; it is read again after the insert.
            long refRecNo = crmactivitynote.RecNo;
            string refRecNoDescription = crmactivitynote.crmActivitySubject;
            int logNameRecNo = (int)CrmLogName.Notecreatedupdated;
            int refRecRefRecNoTypeRecNo = (int)CrmRefRecRefrecnoType.Create;
            // These defaults describe a creation; the update branch switches the type to Setup and
            // the text to "Note updated".
            string logText = "Note added";
            string logDesc = null;
            // VARIABLES FOR CREATING CRMACTIVITYLOGCLOSE

            crmactivitynote.CreationDate = LocalDateTime.FromDateTime(DateTime.Now);
            crmactivitynote.CreatedByUserId = _signedInUserPrivilege.userId;
            // Newlines become "<Br>" before the comparison below, so the incoming note is compared
            // in the same stored form as the database copy. A null Note throws here.
            crmactivitynote.Note = crmactivitynote.Note.Replace("\n", "<Br>");
            // UPDATE RECORD
            if (crmactivitynote.RecNo > 0)
            {
                CrmActivityNote crmactivitynotedb = GetCrmActivityRepository().GetNoteByRecNo(crmactivitynote.RecNo);
                refRecRefRecNoTypeRecNo = (int)CrmRefRecRefrecnoType.Setup;
                logText = "Note updated";
                
                // When the stored note is missing, logDesc stays null and no log is written, but
                // the update still runs.
                if (crmactivitynotedb != null)
                {
                    // Each change found appends the new value to logDesc, separated by <br/>: a
                    // changed title, a changed note, and the title whenever the stored title was
                    // empty. For example, stored title "A" and note "x" with incoming "B" and "x"
                    // give "B". A note whose stored text was empty is never compared, so adding
                    // text to it is not logged.
                    if (!string.IsNullOrEmpty(crmactivitynotedb.Title))
                    {
                        if (crmactivitynotedb.Title != crmactivitynote.Title)
                        {
                            logDesc = string.IsNullOrEmpty(logDesc) ? crmactivitynote.Title : logDesc + "<br/>" + crmactivitynote.Title;
                        }
                    }
                    if (!string.IsNullOrEmpty(crmactivitynotedb.Note))
                    {
                        if (crmactivitynotedb.Note != crmactivitynote.Note)
                        {
                            logDesc = string.IsNullOrEmpty(logDesc) ? crmactivitynote.Note : logDesc + "<br/>" + crmactivitynote.Note;
                        }
                    }
                    if (string.IsNullOrEmpty(crmactivitynotedb.Title))
                    {
                        logDesc = string.IsNullOrEmpty(logDesc) ? crmactivitynote.Title : logDesc + "<br/>" + crmactivitynote.Title;
                    }
                    // The original creation date is kept, replacing the current-time stamp set
                    // above.
                    crmactivitynote.CreationDate = crmactivitynotedb.CreationDate;
                }

                // EXECUTE > Update CRM Activity Note with new values
                GetCrmActivityRepository().UpdateCrmActivityNotes(crmactivitynote);
            }
            //CREATE RECORD
            else
            {
                crmactivitynote.CreationDate = LocalDateTime.FromDateTime(DateTime.Now);
                GetCrmActivityRepository().CreateCrmActivityNotes(crmactivitynote);
                // RecNo is read after the insert, so the log points at the value the repository
                // leaves on the note.
                refRecNo = crmactivitynote.RecNo;
                // A new note's log text is the note alone, or the title, <br/> and the note when a
                // title is set.
                logDesc = string.IsNullOrEmpty(crmactivitynote.Title) ? crmactivitynote.Note : crmactivitynote.Title + "<br/>" + crmactivitynote.Note;
            }

            // No timeline entry is written when nothing changed or the description is empty.
            if (!string.IsNullOrEmpty(logDesc))
            {
                GetCrmActivityRepository().OnSavecrmactivityLog(dealRecNoCrmTimeLineLog, crmTimeLineLogcreationDate, refRecNo, refRecNoDescription, logNameRecNo, refRecRefRecNoTypeRecNo, logText, 0, logDesc);
            }
        }

        /// <summary>
        /// function to code delete CRM Activity Notes By Rec No
        /// </summary>
        /// <param name="recNo"></param>
        public void DeleteCrmActivityNotesByRecNo(long recNo)
        {
            // The note is loaded first so that its activity, subject and text can be logged. An
            // unknown recNo gives null, and the field reads below throw before anything is
            // deleted.
            CrmActivityNote crmActivityNote = GetCrmActivityRepository().GetNoteByRecNo(recNo);

            // VARIABLES FOR CREATING CRMACTIVITYLOG        
            long dealRecNoCrmTimeLineLog = crmActivityNote.ActivityRecNo;
            string crmTimeLineLogcreationDate = null;
            long refRecNo = crmActivityNote.RecNo;
            string refRecNoDescription = crmActivityNote.crmActivitySubject;
            int logNameRecNo = (int)CrmLogName.Notecreatedupdated;
            int refRecRefRecNoTypeRecNo = (int)CrmRefRecRefrecnoType.Setup;
            string logText = "Note deleted";
            string logDesc = crmActivityNote.Note;

            // The deletion is logged before the delete call, through the timeline repository
            // rather than the activity repository used when saving notes.
            GetCrmTimeLineLogRepository().OnSavecrmactivityLog(dealRecNoCrmTimeLineLog, crmTimeLineLogcreationDate, refRecNo, refRecNoDescription, logNameRecNo, refRecRefRecNoTypeRecNo, logText, 0, logDesc);


            // EXECUTE > Delete CRM Activity Notes by RecNo
            GetCrmActivityRepository().DeleteCrmActivityNotesByRecNo(recNo);

        }

        /// <summary>
        /// function to code get crm time line log
        /// </summary>
        /// <param name="masterRecNo"></param>
        /// <param name="subMasterRecNo"></param>
        /// <param name="recordTypeIn"></param>
        /// <returns></returns>
        public List<Crmtimelinelog> GetCrmTimeLineLogList(long masterRecNo,long subMasterRecNo, string recordTypeIn)
        {
            // recordTypeIn is a text filter passed straight through along with both record
            // numbers.
            return GetCrmActivityRepository().GetCrmTimeLineLogListByCrmActivityRecNo(masterRecNo,subMasterRecNo,recordTypeIn);
        }


        /// <summary>
        /// function to code print log
        /// </summary>
        /// <param name="printing"></param>
        public void printlog(PrintingLog printing)
        {
            GetCrmActivityRepository().printlog(printing);
        }

        /// <summary>
        /// System.Convert as this class calls it, except that the activity's NodaTime dates
        /// (LocalDateTime, not IConvertible) convert to the same DateTime.
        /// </summary>
        private static class Convert
        {
            /// <summary>
            /// A boxed nullable LocalDateTime arrives either as a LocalDateTime or as null. A
            /// LocalDateTime converts without any zone adjustment, while null goes to
            /// System.Convert, which returns DateTime.MinValue, so a missing date becomes that
            /// value in the loops above.
            /// </summary>
            public static DateTime ToDateTime(object value) => value is LocalDateTime local ? local.ToDateTimeUnspecified() : System.Convert.ToDateTime(value);
            /// <summary>
            /// Used for day spans; a span beyond the Int16 range makes System.Convert throw
            /// OverflowException.
            /// </summary>
            public static short ToInt16(object value) => System.Convert.ToInt16(value);
            /// <summary>
            /// Null gives 0 and strings are parsed with the current culture, so the explicit null
            /// checks on nullable numbers above produce the same 0 that this call would.
            /// </summary>
            public static int ToInt32(object value) => System.Convert.ToInt32(value);
            public static long ToInt64(object value) => System.Convert.ToInt64(value);
            public static string ToString(object value) => System.Convert.ToString(value);
        }
    }
}
