/*
 * Reads and writes CRM activity rows (record type 0 task, 1 meeting, any other value call), along
 * with their notes, meeting minutes, documents, participants and timeline log entries, all through
 * one shared EF Core context. List reads go through GetQueryCriterion, which builds a filtered,
 * sorted IQueryable that callers count and then page. The grid variant also adds a priority label,
 * priority colours and an owner name to each item, using lookup tables loaded into memory. Writes
 * use either tracked Add/Update plus SaveChanges or raw SQL, and comma-separated number lists pass
 * through ToNumberList first. Create and Update also write timeline log entries, and for meetings
 * they rebuild the participant rows.
 */
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTeir.Framework.Enums;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using NodaTime;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace DAOTeir.Repository
{
    /// <summary>
    /// Every method works on the single context passed to the constructor, so raw SQL statements
    /// and tracked changes share one connection and one change tracker.
    /// </summary>
    public class CrmActivityRepository
    {
        private localdbContext _ctx;
        public CrmActivityRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// Counts the whole filtered set before paging, so the envelope's total covers every
        /// matching row while items holds only one page. The dropdown and user tables are each
        /// loaded once per call and matched in memory for every item.
        /// </summary>
        public CrmActivityGridListEnvelope GetGridListEnvelope(CrmActivityListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            var totalRecords = query.Count();

            var items = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            var CrmdropdownListList = _ctx.Crmdropdownlists.ToList();
            var Owners = _ctx.Igxxuseres.ToList();


            foreach (var crmActivity in items)
            {
                // Matches the dropdown row whose Recno equals the activity's Priority. For
                // example, Priority 4 with a row of Recno 4 and an empty Backgroundcolor gives
                // that row's label with back colour "green". With no matching row, all three
                // fields become empty strings.
                var CrmdropdownListObj = CrmdropdownListList.Where(x => x.Recno == crmActivity.Priority).FirstOrDefault();

                crmActivity.priorityValue = CrmdropdownListObj == null ? "" : CrmdropdownListObj.Label;
                crmActivity.priorityBackColor = CrmdropdownListObj == null ? "" : (String.IsNullOrEmpty(CrmdropdownListObj.Backgroundcolor) ? "green" : CrmdropdownListObj.Backgroundcolor);
                crmActivity.priorityForeColor = CrmdropdownListObj == null ? "" : (String.IsNullOrEmpty(CrmdropdownListObj.Textcolor) ? "white" : CrmdropdownListObj.Textcolor);

                // The owner is matched by comparing Ownerrecno as a string with UserId, so
                // Ownerrecno 12 matches UserId "12". If no user matches, ownerName keeps whatever
                // value it already had.
                if (crmActivity.Ownerrecno != null)
                {
                    var Owner = Owners.Where(x => x.UserId == crmActivity.Ownerrecno.ToString()).FirstOrDefault();
                    if (Owner != null)
                    {
                        crmActivity.ownerName = Owner.UserName;
                    }
                }


            }

            return new CrmActivityGridListEnvelope(totalRecords, items);
        }

        /// <summary>
        /// Uses the same filter, count and paging as GetGridListEnvelope but skips the priority and
        /// owner lookups, so those display fields are not filled.
        /// </summary>
        public CrmActivityGridListEnvelope CrmactivityGridListEnvelope(CrmActivityListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            var totalRecords = query.Count();
            var items = query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
            return new CrmActivityGridListEnvelope(totalRecords, items);
        }

        /// <summary>
        /// Returns one page of the filtered, sorted rows without a total count.
        /// </summary>
        public List<Crmactivity> GetList(CrmActivityListHelper listHelper)
        {
            var query = GetQueryCriterion(listHelper);
            return query.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        /// <summary>
        /// Untracked read that returns null when no row has this Recno.
        /// </summary>
        public Crmactivity GetByRecNo(long recNo)
        {
            return _ctx.Crmactivities.AsNoTracking().Where(x => x.Recno == recNo).FirstOrDefault();
        }

        public CrmActivityNote GetNoteByRecNo(long recNo)
        {
            return _ctx.CrmActivityNotes.AsNoTracking().Where(x => x.RecNo == recNo).FirstOrDefault();
        }

        /// <summary>
        /// Returns the row only when both its Recno and its Leadrecno equal the given values.
        /// </summary>
        public Crmactivity GetByRecNoAndLeadRecNo(long? recNo, long? leadRecNo)
        {
            return _ctx.Crmactivities.AsNoTracking().Where(x => x.Recno == recNo && x.Leadrecno == leadRecNo).FirstOrDefault();
        }

        /// <summary>
        /// Returns only the rows linked to the master through Mastercrmactivityrecno and created
        /// strictly after the given time, which is converted to a NodaTime LocalDateTime for the
        /// comparison. The master row itself is not included. Unlike the reads around it, these
        /// rows are tracked, so changes made to them are saved by a later SaveChanges on this
        /// context.
        /// </summary>
        public List<Crmactivity> GetByMasterCrmActivityRecNoAndSupplierRecNoAfterCreationDate(long masterCrmActivityRecNo, DateTime creationDate)
        {
            return _ctx.Crmactivities.Where(x => x.Mastercrmactivityrecno == masterCrmActivityRecNo && x.Creationdate > NodaTime.LocalDateTime.FromDateTime(creationDate)).ToList();
        }

        /// <summary>
        /// Returns the master row itself together with every row that points to it through
        /// Mastercrmactivityrecno.
        /// </summary>
        public List<Crmactivity> GetByMasterCrmActivityRecNoAndSupplierRecNo(long masterCrmActivityRecNo)
        {
            return _ctx.Crmactivities.AsNoTracking().Where(x => x.Recno == masterCrmActivityRecNo || x.Mastercrmactivityrecno == masterCrmActivityRecNo).ToList();
        }

        /// <summary>
        /// Returns the same master-plus-children set, limited to rows whose Status is 0.
        /// </summary>
        public List<Crmactivity> GetByMasterCrmActivityRecNoAndSupplierRecNoAndNotStarted(long masterCrmActivityRecNo)
        {
            return _ctx.Crmactivities.AsNoTracking().Where(x => (x.Recno == masterCrmActivityRecNo || x.Mastercrmactivityrecno == masterCrmActivityRecNo) && x.Status == 0).ToList();
        }

        /// <summary>
        /// Only two status values do anything: 3 writes the new status and 5 deletes the row. Any
        /// other value leaves the database untouched. ExecuteSqlRaw runs its statement at once; the
        /// SaveChanges after it only flushes tracked changes already pending on the shared context.
        /// </summary>
        public void onChangeStatusActivity(long recNo, Int32 status)
        {
            if (status == 3)
            {
                var sql = string.Format("Update CrmActivity set status={1} WHERE recNo={0}", recNo, status);
                _ctx.Database.ExecuteSqlRaw(sql);
                _ctx.SaveChanges();
            }
            if (status == 5)
            {
                var sql = string.Format("DELETE FROM CrmActivity WHERE recNo={0}", recNo);
                _ctx.Database.ExecuteSqlRaw(sql);
                _ctx.SaveChanges();
            }
        }

        /// <summary>
        /// recNoIn is a comma-separated list of row numbers. ToNumberList parses it first, so an
        /// entry that is not a number throws before any delete runs.
        /// </summary>
        public void onDeleteActivityByRecNos(string recNoIn)
        {
            var sql = string.Format("DELETE FROM CrmActivity WHERE recNo In ({0})", ToNumberList(recNoIn));
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Deletes one meeting-minute row by its own recno, not by the activity it belongs to.
        /// </summary>
        public void deleteMeetingMinutes(long recNo)
        {
            var sql = string.Format("DELETE FROM meeting_minutes WHERE recno={0}", recNo);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Action items are CrmActivity rows whose related_activity_recno points at the given
        /// activity. This deletes all of them, leaves the activity itself in place, and uses the
        /// same column that GetActionItemAByCrmActivityRecNo reads.
        /// </summary>
        public void deleteCrmActivityActionItems(long activityRecNo)
        {
            var sql = string.Format("DELETE FROM CrmActivity WHERE related_activity_recno={0}", activityRecNo);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// The {0} and {1} placeholders in this ExecuteSqlRaw overload are sent as database
        /// parameters, not as text, and no SaveChanges follows.
        /// </summary>
        public void ChangeNotesOrderByByCrmActivityRecNo(long recNo, string notesOrderBy)
        {
            _ctx.Database.ExecuteSqlRaw("UPDATE crmactivity SET notesorderby={1} WHERE recno={0}", recNo, notesOrderBy);
        }


        /// <summary>
        /// Single quotes in the three text values are doubled before they go inside quoted SQL
        /// literals, so "Client's call" is stored as "Client's call". The value of status decides
        /// which columns are written. After a completion, the activity row is read again to decide
        /// whether the customer's last meeting date should also change.
        /// </summary>
        public void updateStatus(long recNo, int status, string outcomeSelectedFromList, string outcomeFreetext, long loginRecNo, string durationMin)
        {
            if (!string.IsNullOrEmpty(outcomeSelectedFromList))
            {
                outcomeSelectedFromList = outcomeSelectedFromList.Replace("'", "''");
            }

            if (!string.IsNullOrEmpty(outcomeFreetext))
            {
                outcomeFreetext = outcomeFreetext.Replace("'", "''");
            }

            if (!string.IsNullOrEmpty(durationMin))
            {
                durationMin = durationMin.Replace("'", "''");
            }

            // Status 2 is the completion path: it stamps completionDate with the database's now(),
            // records completedByRecNo and writes durationMin.
            if (status == 2)
            {
                _ctx.Database.ExecuteSqlRaw(string.Format("UPDATE CrmActivity SET status={1}, outcomeSelected='{2}', activityMinutes='{3}', completionDate=now(), completedByRecNo={4}, durationMin='{5}'  WHERE recNo={0}",
                                                                  recNo, status, outcomeSelectedFromList, outcomeFreetext, loginRecNo, durationMin));
                _ctx.SaveChanges();
            }
            else
            {
                // Any status other than 2 is treated as a cancellation: it stamps cancellationDate
                // and cancelledByRecNo and does not write durationMin.
                _ctx.Database.ExecuteSqlRaw(string.Format("UPDATE CrmActivity SET status={1}, outcomeSelected='{2}', activityMinutes='{3}', cancellationDate=now(), cancelledByRecNo={4}  WHERE recNo={0}",
                                                                  recNo, status, outcomeSelectedFromList, outcomeFreetext, loginRecNo));
                _ctx.SaveChanges();
            }

            if (status == 2)
            {
                // Reads the row again after the update to get IsEngagementMeeting and CustCode,
                // because neither is passed in.
                var crmActivity = _ctx.Crmactivities.AsNoTracking().Where(x => x.Recno == recNo).FirstOrDefault();
                if (crmActivity.IsEngagementMeeting == true)
                {
                    // Sets the matching customer's last_meet_date to this application's local
                    // current time, and only for engagement meetings.
                    _ctx.Database.ExecuteSqlRaw(string.Format("UPDATE strcustr SET last_meet_date='{1}'   WHERE cust_code='{0}'",
                                                          crmActivity.CustCode?.Replace("'", "''"), LocalDateTime.FromDateTime(DateTime.Now)));
                    _ctx.SaveChanges();
                }
            }

        }


        /// <summary>
        /// Always sets repeatEnds to 3. Because string.Format renders a null repeatedDate as an
        /// empty string, a null value is stored as ''.
        /// </summary>
        public void UpdateRepeatEndsByCrmActivityRecNo(long recNo, string repeatedDate)
        {
            _ctx.Database.ExecuteSqlRaw(string.Format("UPDATE CrmActivity SET repeatEnds=3, repeatedDate='{1}' WHERE recNo={0}",
                                                      recNo, repeatedDate?.Replace("'", "''")));
            _ctx.SaveChanges();
        }

        /// <summary>
        /// The three integers are written inside quotes, so the database converts them back to
        /// numbers.
        /// </summary>
        public void UpdateRemainderByCrmActivityRecNo(long recNo, int reminderNotify, int onReminderDay, int onReminderDayType)
        {
            var sql = string.Format("UPDATE CrmActivity SET reminderNotify='{1}', onReminderDay='{2}', onReminderDayType='{3}' WHERE recNo={0}",
                                                      recNo, reminderNotify, onReminderDay, onReminderDayType);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Parses the id list with ToNumberList like the delete does, and returns tracked rows in
        /// no particular order, since the query has no ORDER BY.
        /// </summary>
        public List<Crmactivity> GetCrmActivityListBySelectedRecNo(string activesRecNos)
        {
            var sql = string.Format("SELECT * FROM Crmactivity WHERE recNo IN ({0})", ToNumberList(activesRecNos));
            return _ctx.Crmactivities.FromSqlRaw(sql).ToList();
        }

        /// <summary>
        /// Start date, start time, end date and end time are each compared on their own, so a
        /// meeting fits when each of its parts lies inside the given bounds. For example, bounds
        /// 09:00–10:00 on one day match a meeting from 09:30 to 09:45. Only meetings (recordtype 1)
        /// are considered, and with no ORDER BY the one returned is not in any defined order.
        /// </summary>
        public Crmactivity GetCrmActivityByMeetingDate(string startDate, string startTime, string endDate, string endTime)
        {
            var sql = string.Format("SELECT * from CrmActivity where startDate >= '{0}' and startTime >= '{1}' and endDate <= '{2}' and endTime <= '{3}' and recordtype = 1",
                                    startDate?.Replace("'", "''"), startTime?.Replace("'", "''"), endDate?.Replace("'", "''"), endTime?.Replace("'", "''"));
            return _ctx.Crmactivities.FromSqlRaw(sql).FirstOrDefault();
        }

        /// <summary>
        /// Despite the parameter's use as a code, the filter is a text match on cust_code.
        /// </summary>
        public List<Crmactivity> GetListByCustomerRecNo(string customerCode)
        {
            var sql = string.Format("SELECT * FROM CrmActivity WHERE cust_code='{0}'", customerCode?.Replace("'", "''"));
            return _ctx.Crmactivities.FromSqlRaw(sql).ToList();
        }


        /// <summary>
        /// Returns every activity whose status is 0, 1, 2 or 4, with no other filter, so status 3
        /// and any other values are left out.
        /// </summary>
        public List<Crmactivity> GetCrmActivityListBySupplierRecNo()
        {
            var activitatyStatusIn = "0,1,2,4";
            var sql = string.Format("SELECT * FROM CrmActivity WHERE status IN ({0})", activitatyStatusIn);
            return _ctx.Crmactivities.FromSqlRaw(sql).ToList();
        }

        /// <summary>
        /// Returns tracked rows for one lead through raw SQL.
        /// </summary>
        public List<Crmactivity> GetCrmActivityListByLeadRecNo(long? leadRecNo)
        {
            var sql = string.Format("SELECT * FROM CrmActivity WHERE leadRecNo={0}", leadRecNo);
            return _ctx.Crmactivities.FromSqlRaw(sql).ToList();
        }

        public Crmactivity Create(Crmactivity crmActivity)
        {
            // The repeats pass the same activity once for each occurrence: each call inserts a new row.
            if (crmActivity.Recno > 0) { _ctx.Entry(crmActivity).State = EntityState.Detached; crmActivity.Recno = 0; }
            // SaveChanges must run before addParticipants and the log call, because both use the
            // Recno that this insert gives the entity.
            _ctx.Crmactivities.Add(crmActivity);
            _ctx.SaveChanges();

            // Only meetings (record type 1) have participant rows.
            if (crmActivity.Recordtype == 1)
                addParticipants(crmActivity);

            // A null Dealrecno is logged as deal 0.
            long dealRecNo = crmActivity.Dealrecno == null ? 0 : Convert.ToInt64(crmActivity.Dealrecno);
            string custCode = null;
            long logMasterRecNo = crmActivity.Recno;
            string logMasterName = crmActivity.Subject;
            int logRecordType = (int)EnumCrmActivityLogType.Activity;
            // Record type picks both the action code and its label. For example, Recordtype 2
            // gives Activity_Call_Added and "Call Added ".
            int actionType = crmActivity.Recordtype == 0 ? (int)EnumCrmActivityAdd.Activity_Task_Added : crmActivity.Recordtype == 1 ? (int)EnumCrmActivityAdd.Activity_Meeting_Added : (int)EnumCrmActivityAdd.Activity_Call_Added;
            string actionTypeName = crmActivity.Recordtype == 0 ? "Task Added " : crmActivity.Recordtype == 1 ? "Meeting Added " : "Call Added ";
            string description = null;

            //log
            var crmTimeLineLog = new CrmtimelinelogRepository(_ctx);
            // The log entry is written through a separate repository that shares this context,
            // after the activity has been saved, and it is given a null customer code and a null
            // description.
            crmTimeLineLog.OnSavecrmactivityLog(dealRecNo, custCode, logMasterRecNo, logMasterName, logRecordType, actionType, actionTypeName, 0, description);


            return crmActivity;
        }

        /// <summary>
        /// Deletes every existing participant row for the activity first, so each call rebuilds the
        /// list instead of adding to it. Leads, contacts and sales reps are then handled one group
        /// at a time. Within a group, the email list and the recno list are split on commas and
        /// paired by position. For example, two emails with recnos "5,9" insert rows for 5 and 9,
        /// each with its email. The recno list must have at least as many entries as the email
        /// list.
        /// </summary>
        private void addParticipants(Crmactivity crmActivity)
        {
            this._ctx.Database.ExecuteSqlRaw(string.Format("DELETE FROM activity_participant WHERE activity_recno='{0}'", crmActivity.Recno));
            _ctx.SaveChanges();

            if (!string.IsNullOrEmpty(crmActivity.Meetingparticipantleademails))
            {
                string[] leaderEmails = crmActivity.Meetingparticipantleademails.Split(",");
                string[] leaderRecnos = crmActivity.Meetingparticipantleadrecnos.Split(",");
                // ptr moves through the recno array in step with the foreach over emails, which is
                // how each email is paired with its recno.
                short ptr = 0;
                foreach (string email in leaderEmails)
                {
                    // Each participant gets its own INSERT. The activity's Ownerrecno is written
                    // into is_owner for every row.
                    string sqlLeader = string.Format("INSERT INTO activity_participant(activity_recno,entity_type , participant_id, participant_name,is_owner) " +
                                   "VALUES('{0}', '{1}', '{2}', '{3}','{4}')",
                                   crmActivity.Recno, (int)EnumParticipantEntityType.Leader, leaderRecnos[ptr].Replace("'", "''"), email.Replace("'", "''"), crmActivity.Ownerrecno);


                    this._ctx.Database.ExecuteSqlRaw(sqlLeader);
                    _ctx.SaveChanges();

                    ptr++;
                }
            }

            // Contacts follow the same positional pairing, tagged with the Contact entity type.
            if (!string.IsNullOrEmpty(crmActivity.Meetingparticipantcontactemails))
            {
                string[] contactEmails = crmActivity.Meetingparticipantcontactemails.Split(",");
                string[] contactRecnos = crmActivity.Meetingparticipantcontactrecnos.Split(",");
                short ptr = 0;
                foreach (string email in contactEmails)
                {
                    var sqlLeader = string.Format("INSERT INTO activity_participant(activity_recno,entity_type , participant_id, participant_name,is_owner) " +
                                   "VALUES('{0}', '{1}', '{2}', '{3}','{4}')",
                                   crmActivity.Recno, (int)EnumParticipantEntityType.Contact, contactRecnos[ptr].Replace("'", "''"), email.Replace("'", "''"), crmActivity.Ownerrecno);

                    this._ctx.Database.ExecuteSqlRaw(sqlLeader);
                    _ctx.SaveChanges();

                    ptr++;
                }
            }

            // Sales reps follow the same positional pairing, tagged with the Salerep entity type.
            if (!string.IsNullOrEmpty(crmActivity.Meetingparticipantsalerepemails))
            {
                string[] salerepEmails = crmActivity.Meetingparticipantsalerepemails.Split(",");
                string[] salerepRecnos = crmActivity.Meetingparticipantsalereprecnos.Split(",");
                short ptr = 0;
                foreach (string email in salerepEmails)
                {
                    var sqlLeader = string.Format("INSERT INTO activity_participant(activity_recno,entity_type , participant_id, participant_name,is_owner) " +
                                   "VALUES('{0}', '{1}', '{2}', '{3}','{4}')",
                                   crmActivity.Recno, (int)EnumParticipantEntityType.Salerep, salerepRecnos[ptr].Replace("'", "''"), email.Replace("'", "''"), crmActivity.Ownerrecno);

                    this._ctx.Database.ExecuteSqlRaw(sqlLeader);
                    _ctx.SaveChanges();

                    ptr++;
                }
            }
        }

        /// <summary>
        /// Tracked insert, saved at once.
        /// </summary>
        public void CreateMeetingMinute(MeetingMinute meetingMinute)
        {
            _ctx.MeetingMinutes.Add(meetingMinute);
            _ctx.SaveChanges();
        }

        public void UpdateMeetingMinute(MeetingMinute meetingMinute)
        {
            // Update marks every property as modified, so the whole row is overwritten with the
            // values of the object passed in.
            _ctx.MeetingMinutes.Update(meetingMinute);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Returns tracked document rows for one activity.
        /// </summary>
        public List<Meetingdocument> GetMeetingDocumentList(long activityRecNo)
        {
            var sql = string.Format("SELECT * FROM meetingdocument WHERE activityrecNo={0}", activityRecNo);
            return _ctx.Meetingdocuments.FromSqlRaw(sql).ToList();
        }

        /// <summary>
        /// Tracked insert of a deal attachment, saved at once.
        /// </summary>
        public void CreateDealattachment(EntityModel.Models.Dealattachment dealattachment)
        {
            _ctx.Dealattachments.Add(dealattachment);
            _ctx.SaveChanges();
        }

        public void CreateMeetingDocument(EntityModel.Models.Meetingdocument meetingdocument)
        {
            _ctx.Meetingdocuments.Add(meetingdocument);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Untracked read of all minutes for one activity. A null recNo is passed straight into the
        /// comparison.
        /// </summary>
        public List<MeetingMinute> GetMeetingMinutesByByCrmActivityRecNo(long? recNo)
        {
            return _ctx.MeetingMinutes.AsNoTracking()
                .Where(x => x.Crmactivityrecno == recNo)
                .ToList();
        }

        /// <summary>
        /// Action items are the activities whose related_activity_recno equals recNo, the same set
        /// deleteCrmActivityActionItems removes.
        /// </summary>
        public List<Crmactivity> GetActionItemAByCrmActivityRecNo(long? recNo)
        {
            var sql = string.Format("SELECT * FROM Crmactivity WHERE related_activity_recno={0}", recNo);
            return _ctx.Crmactivities.FromSqlRaw(sql).ToList();
        }

        public List<Crmactivity> GetTaskListByCustomerCodes(string custCodes)
        {
            // Codes come joined by "','"; each one is bound as a parameter, as in GetIssueListByCustomerCodes.
            var codes = (custCodes ?? string.Empty).Split("','");
            // For example, "C1','C2" splits into two codes and becomes IN ({0},{1}), with C1 and
            // C2 sent as parameters. Only record type 3 rows are returned. Null or empty input
            // becomes one empty-string code.
            var sql = string.Format("SELECT * from Crmactivity where recordtype=3 AND cust_code In ({0})", string.Join(",", codes.Select((c, i) => "{" + i + "}")));
            return _ctx.Crmactivities.FromSqlRaw(sql, codes.Cast<object>().ToArray()).ToList();
        }

        /// <summary>
        /// Compares the incoming entity with dbCrmActivity field by field and builds an HTML change
        /// description. Each change is one line with the old and new values in &lt;b&gt;, and lines
        /// are joined with "&lt;br/&gt;". A log entry is written only when dbCrmActivity is given
        /// and at least one change is found, and it is written before the row itself is saved.
        /// </summary>
        public Crmactivity Update(Crmactivity crmActivity, Crmactivity dbCrmActivity)
        {
            long dealRecNo = crmActivity.Dealrecno == null ? 0 : Convert.ToInt64(crmActivity.Dealrecno);
            string custCode = null;
            long logMasterRecNo = crmActivity.Recno;
            string logMasterName = crmActivity.Subject;
            int logRecordType = (int)EnumCrmActivityLogType.Activity;
            int actionType = crmActivity.Recordtype == 0 ? (int)EnumCrmActivityUpdate.Activity_Task_Updated : crmActivity.Recordtype == 1 ? (int)EnumCrmActivityUpdate.Activity_Meeting_Updated : (int)EnumCrmActivityUpdate.Activity_Call_Updated;
            string actionTypeName = crmActivity.Recordtype == 0 ? "Task Updated " : crmActivity.Recordtype == 1 ? "Meeting Updated " : "Call Updated ";
            string description = null;

            if (dbCrmActivity is not null)
            {
                if (dbCrmActivity.Subject != crmActivity.Subject)
                {
                    // Whichever check fires first starts the description; every later change
                    // appends "<br/>" and its own line.
                    description = description == null ? "Subject from <b>" + dbCrmActivity.Subject + "</b> to <b>" + crmActivity.Subject + "</b>" : description + "<br/>Subject from <b>" + dbCrmActivity.Subject + "</b> to <b>" + crmActivity.Subject + "</b>";
                }
                if (dbCrmActivity.Location != crmActivity.Location)
                {
                    description = description == null ? "Location from <b>" + dbCrmActivity.Location + "</b> to <b>" + crmActivity.Location + "</b>" : description + "<br/>Location from <b>" + dbCrmActivity.Location + "</b> to <b>" + crmActivity.Location + "</b>";
                }
                if (dbCrmActivity.Priority != crmActivity.Priority)
                {
                    // Priority numbers are shown through ViewPriorityName, so a value outside 1–9
                    // appears as an empty string in the text.
                    description = description == null ? "Priority from <b>" + ViewPriorityName(dbCrmActivity.Priority) + "</b> to <b>" + ViewPriorityName(crmActivity.Priority) + "</b>" : description + "<br/>Priority from <b>" + ViewPriorityName(dbCrmActivity.Priority) + "</b> to <b>" + ViewPriorityName(crmActivity.Priority) + "</b>";
                }
                if (dbCrmActivity.Relatedto != crmActivity.Relatedto)
                {
                    // Which name is compared depends on the old Relatedto: 1 compares lead names
                    // and 2 compares account names. With any other old value, nothing is logged
                    // even though Relatedto changed.
                    if (dbCrmActivity.Relatedto == 1 && dbCrmActivity.leadByName != crmActivity.leadByName)
                        description = description == null ? "Lead from <b>" + dbCrmActivity.leadByName + "</b> to <b>" + crmActivity.leadByName + "</b>" : description + "<br/>Lead from <b>" + dbCrmActivity.leadByName + "</b> to <b>" + crmActivity.leadByName + "</b>";
                    if (dbCrmActivity.Relatedto == 2 && dbCrmActivity.customerName != crmActivity.customerName)
                        description = description == null ? "Account from <b>" + dbCrmActivity.customerName + "</b> to <b>" + crmActivity.customerName + "</b>" : description + "<br/>Account from <b>" + dbCrmActivity.customerName + "</b> to <b>" + crmActivity.customerName + "</b>";
                }
                // Repeat, frequency and reminder changes are logged only for tasks (record type
                // 0). A frequency change is also labelled "Repeat".
                if (crmActivity.Recordtype == 0)
                {
                    if (dbCrmActivity.Repeattype != crmActivity.Repeattype)
                    {
                        description = description == null ? "Repeat from <b>" + dbCrmActivity.repeatTypeName + "</b> to <b>" + crmActivity.repeatTypeName + "</b>" : description + "<br/>Repeat from <b>" + dbCrmActivity.repeatTypeName + "</b> to <b>" + crmActivity.repeatTypeName + "</b>";
                    }
                    if (dbCrmActivity.Frequency != crmActivity.Frequency)
                    {
                        description = description == null ? "Repeat from <b>" + dbCrmActivity.frequencyFlagName + "</b> to <b>" + crmActivity.frequencyFlagName + "</b>" : description + "<br/>Repeat from <b>" + dbCrmActivity.frequencyFlagName + "</b> to <b>" + crmActivity.frequencyFlagName + "</b>";
                    }
                    if (dbCrmActivity.Reminderdate != crmActivity.Reminderdate)
                    {
                        // An old null reminder is shown as "Blank Value". A new null reminder goes
                        // through Convert.ToDateTime(null) and is shown as DateTime.MinValue.
                        var fromReminderDate = dbCrmActivity.Reminderdate == null ? "Blank Value" : Convert.ToDateTime(dbCrmActivity.Reminderdate?.ToDateTimeUnspecified()).ToString("dd/MM/yyyy h:mm tt");
                        var toReminderDate = Convert.ToDateTime(crmActivity.Reminderdate?.ToDateTimeUnspecified()).ToString("dd/MM/yyyy h:mm tt");
                        description = description == null ? "Reminder from <b>" + fromReminderDate + "</b> to <b>" + toReminderDate + "</b>" : description + "<br/>Reminder from <b>" + fromReminderDate + "</b> to <b>" + toReminderDate + "</b>";
                    }
                }
                if (description != null)
                {
                    //log
                    var crmTimeLineLog = new CrmtimelinelogRepository(_ctx);
                    crmTimeLineLog.OnSavecrmactivityLog(dealRecNo, custCode, logMasterRecNo, logMasterName, logRecordType, actionType, actionTypeName, 0, description);
                }
            }
            // Attaches the incoming object and marks every column as modified, so fields not set
            // on it overwrite the stored values.
            _ctx.Crmactivities.Update(crmActivity);
            _ctx.SaveChanges();

            // Participants are rebuilt after the save, from the comma lists on the incoming
            // entity.
            if (crmActivity.Recordtype == 1)
                addParticipants(crmActivity);

            return crmActivity;
        }





        /// <summary>
        /// Each filter that is set adds a Where, and they all combine with AND. The query is
        /// returned without running, so callers can count it and page it separately.
        /// </summary>
        private IQueryable<Crmactivity> GetQueryCriterion(CrmActivityListHelper listHelper)
        {
            var queryable = _ctx.Crmactivities.AsQueryable();
            if (listHelper.recNo != null)
            {
                queryable = queryable.Where(x => x.Recno == listHelper.recNo);
            }
            if (!string.IsNullOrEmpty(listHelper.subject))
            {
                queryable = queryable.Where(x => x.Subject.Equals(listHelper.subject));
            }
            if (!string.IsNullOrEmpty(listHelper.location))
            {
                queryable = queryable.Where(x => x.Location.Equals(listHelper.location));
            }

            if (listHelper.salesRepRecNo != null)
            {
                queryable = queryable.Where(x => x.Ownerrecno == listHelper.salesRepRecNo);
            }

            if (listHelper.custCode != null)
            {
                queryable = queryable.Where(x => x.CustCode == listHelper.custCode);
            }

            if (listHelper.dealRecNo != null)
            {
                // A deal number of zero or less means no deal filter, the same as null.
                if (listHelper.dealRecNo > 0)
                {
                    queryable = queryable.Where(x => x.Dealrecno == listHelper.dealRecNo);
                }
            }

            if (listHelper.leadRecNo != null)
            {
                // A lead number of zero or less means no lead filter.
                if (listHelper.leadRecNo > 0)
                {
                    queryable = queryable.Where(x => x.Leadrecno == listHelper.leadRecNo);
                }
            }


            if (listHelper.statusList != null && listHelper.statusList.Count > 0)
            {
                var statusIn = listHelper.statusList.ToArray();
                // If both statusList and the status string are set, both filters apply, so only
                // statuses in both sets match.
                queryable = queryable.Where(x => statusIn.Contains(x.Status));
            }

            if (!string.IsNullOrEmpty(listHelper.status))
            {
                // Parses a text list such as "0,2" into integers. Spaces around numbers are
                // accepted, but an entry that is not a number throws FormatException.
                var statusIn = Array.ConvertAll(listHelper.status.Split(','), int.Parse);
                queryable = queryable.Where(x => statusIn.Contains(x.Status));
            }

            if (!string.IsNullOrEmpty(listHelper.location))
            {
                queryable = queryable.Where(x => x.Location.StartsWith(listHelper.location));
            }

            if (!string.IsNullOrEmpty(listHelper.quickSearch))
            {
                // Quick search matches a substring of the location, the subject or the
                // description.
                queryable = queryable.Where(x => x.Location.Contains(listHelper.quickSearch)
                                        || x.Subject.Contains(listHelper.quickSearch)
                                        || x.Description.Contains(listHelper.quickSearch));
            }

            //Apply ordering & sorting

            queryable = queryable.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending);

            // Sorting defaults to recNo when no order field is given, using the descending flag
            // from listHelper.
            return queryable;
        }


        /// <summary>
        /// Turns stage numbers 1–9 into display labels for change-log text and returns null for any
        /// other number.
        /// </summary>
        string ViewPriorityName(int priority)
        {
            switch (priority)
            {
                case 1: return "Qualification";
                case 2: return "Needs Analysis";
                case 3: return "Value Proposition";
                case 4: return "Identify Decision Makers";
                case 5: return "Proposal/Price Quote";
                case 6: return "Negotiation/Review";
                case 7: return "Closed Won";
                case 8: return "Closed Lost";
                case 9: return "Closed-Lost to Competition";
            }
            return null;
        }

        public List<CrmActivityNote> GetCrmActivityNotesByActivityRecNo(string orderBy, long activityRecNo)
        {
            // Any value other than ASC or DESC in any letter case, including empty and
            // "undefined", becomes DESC. This way only those two words are inserted into the ORDER
            // BY clause.
            if (string.IsNullOrEmpty(orderBy) || orderBy == "undefined")
            {
                orderBy = "DESC";
            }

            if (!string.Equals(orderBy, "ASC", StringComparison.OrdinalIgnoreCase) && !string.Equals(orderBy, "DESC", StringComparison.OrdinalIgnoreCase))
            {
                orderBy = "DESC";
            }


            var query = _ctx.CrmActivityNotes.FromSqlRaw(string.Format("SELECT * FROM crm_activity_notes WHERE activity_rec_no ='{0}' order by rec_no {1}", activityRecNo, orderBy));


            // All users are loaded once and matched to each note in memory through
            // CreatedByUserId.
            var Owners = _ctx.Igxxuseres.ToList();


            // The query runs here and runs again in ToList below. The values set in this loop
            // reach the caller only if the context tracks these notes and returns the same
            // instances the second time.
            foreach (var crmactivitynote in query)
            {

                var Owner = Owners.Where(x => x.UserId == crmactivitynote.CreatedByUserId).FirstOrDefault();
                if (Owner != null)
                {
                    crmactivitynote.createdName = Owner.UserName;
                }
                // Both avatar initials are set to the fixed text "AV" on every note.
                crmactivitynote.avatarInitialCreated = "AV";
                crmactivitynote.avatarInitialModified = "AV";
                crmactivitynote.viewNote = crmactivitynote.Note;
                // viewNote keeps the original text, while Note has "<Br>" turned into a newline
                // for editing.
                crmactivitynote.Note = crmactivitynote.Note.Replace("<Br>", "\n");


            }

            return query.ToList();

        }

        public CrmActivityNote UpdateCrmActivityNotes(CrmActivityNote crmactivitynote)
        {
            // Overwrites every column of the note row with the values of the object passed in.
            _ctx.CrmActivityNotes.Update(crmactivitynote);
            _ctx.SaveChanges();
            return crmactivitynote;
        }

        public CrmActivityNote CreateCrmActivityNotes(CrmActivityNote crmactivitynote)
        {
            // Tracked insert, saved at once.
            _ctx.CrmActivityNotes.Add(crmactivitynote);
            _ctx.SaveChanges();
            return crmactivitynote;
        }

        public void DeleteCrmActivityNotesByRecNo(long recNo)
        {
            // Deletes one note by its own rec_no.
            var sql = string.Format("DELETE FROM crm_activity_notes WHERE rec_no={0}", recNo);
            _ctx.Database.ExecuteSqlRaw(sql);
            _ctx.SaveChanges();
        }

        public List<Crmtimelinelog> GetCrmTimeLineLogListByCrmActivityRecNo(long masterRecNo, long subMasterRecNo, string recordTypeIn)
        {
            // Record types are parsed first, so for example "1,2" becomes "1,2" and "1,x" throws
            // before any SQL runs.
            recordTypeIn = ToNumberList(recordTypeIn);
            var whereCondition = string.Format("masterRecNo={0} and recordType In ({1}) order by recNo desc", masterRecNo, recordTypeIn);
            // With a subMasterRecNo of 0, entries are filtered by masterRecNo. Any other value
            // replaces that filter with subMasterRecNo. For example, master 10, sub 0 and types
            // "1,2" give "masterRecNo=10 and recordType In (1,2)". Results are newest first by
            // recNo.
            if (subMasterRecNo != 0)
            {
                var subMasterRecNoString = subMasterRecNo.ToString();
                var notesRecNoIneImplode = _ctx.CrmActivityNotes.Where(x => x.ActivityRecNo == subMasterRecNo).ToList();
                whereCondition = string.Format("subMasterRecNo In ({0}) and recordType In ({1}) order by recNo desc", subMasterRecNoString, recordTypeIn);
            }

            var sql = string.Format("SELECT * FROM CrmTimeLineLog WHERE {0}", whereCondition);
            var query = _ctx.Crmtimelinelogs.FromSqlRaw(sql);

            return query.ToList();

        }

        /// <summary>
        /// Builds a log row from the arguments and hands it to Create, which stamps the time and
        /// saves it.
        /// </summary>
        public void OnSavecrmactivityLog(long masterRecNo, string masterName, long subMasterRecNo, string subMasterName, int recordType,
            int actionType, string actionTypeName, long creationRecNo, string crmLogDescription)
        {
            Crmtimelinelog crmTimeLineLog = new Crmtimelinelog()
            {
                Masterrecno = masterRecNo,
                Mastername = null,
                Submasterrecno = subMasterRecNo,
                Submastername = subMasterName,
                Recordtype = recordType,
                Actiontype = actionType,
                Actiontypename = actionTypeName,
                Creationrecno = creationRecNo,
                Description = crmLogDescription
            };

            Create(crmTimeLineLog);
        }
        public void Create(Crmtimelinelog crmTimeLineLog)
        {
            // The creation time is always overwritten with this application's local current time,
            // whatever value the caller set.
            crmTimeLineLog.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
            _ctx.Crmtimelinelogs.Add(crmTimeLineLog);
            _ctx.SaveChanges();

        }
        public void Update(Crmtimelinelog crmTimeLineLog)
        {

            // Marks every column as modified and saves the whole log row.
            _ctx.Crmtimelinelogs.Update(crmTimeLineLog);
            _ctx.SaveChanges();

        }

        public void printlog(PrintingLog printingLog)
        {
            // Tracked insert of a print log row, saved at once.
            _ctx.PrintingLogs.Add(printingLog);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Splits the input on commas, drops empty entries, trims each entry, parses it as long and
        /// joins the results with commas. For example, "3, 7,,9" becomes "3,7,9". An entry that is
        /// not a number throws FormatException, and null or empty input is returned unchanged.
        /// </summary>
        private static string ToNumberList(string values)
        {
            if (string.IsNullOrEmpty(values))
                return values;
            return string.Join(",", values.Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(x => long.Parse(x.Trim())));
        }
    }
}
