/*
 * Exercises the CRM activity endpoints under V22/Api/CrmActivity/ through TestApi's HTTP client.
 * Where the API shows nothing, the tests check the database directly through localdbContext. Rows
 * arrive in two ways: Meeting posts a meeting to Create/ as a dictionary, while Activity builds
 * Crmactivity entities that TestApi.Insert writes, after which their Recno is read for URLs. Each
 * test uses a fresh customer code from TestApi.NewKey, plus random deal or lead numbers from
 * NewNumber, and reads lists filtered by those. Record type 1 is a meeting, and the action items a
 * meeting makes come back as record type 3.
 */
using System.Net;
using System.Text;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NodaTime;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>CRM activities (tasks, calls, meetings), their notes, documents and timeline, and the meeting PDF.</summary>
    public class CrmActivityTests
    {
        private const string Base = "V22/Api/CrmActivity/";

        /// <summary>
        /// This gives a deal or lead number from one million up to nine billion (upper bound
        /// excluded), so timelines and deal lists of different tests rarely share a number.
        /// </summary>
        private static long NewNumber() => Random.Shared.NextInt64(1_000_000, 9_000_000_000);

        /// <summary>A meeting as the screen sends it: dates in the formatted* fields, minutes and action items in lists.</summary>
        private static Dictionary<string, object> Meeting(string custCode, string subject, long dealRecNo, string owner) => new()
        {
            ["subject"] = subject, ["location"] = "Room " + subject, ["recordtype"] = 1, ["isallday"] = 0, ["starttime"] = "10:30",
            ["formattedStartDate"] = "2026-03-10T00:00:00", ["formattedDueDate"] = "2026-03-10T00:00:00",
            ["formattedReminderDate"] = "2026-03-09T00:00:00", ["formattedRepeatedDate"] = "2026-03-10T00:00:00",
            ["formattedEndDate"] = "2026-03-10T00:00:00", ["custCode"] = custCode, ["ownerrecno"] = owner, ["dealrecno"] = dealRecNo,
            ["meetingObjectives"] = "Objective of " + subject,
            ["meetingparticipantcontactemails"] = "a@example.com,b@example.com", ["meetingparticipantcontactrecnos"] = "11,12",
            ["minuteList"] = new[] { new { description = "Rates agreed for " + subject }, new { description = "" }, new { description = "Visit in May" } },
            ["actionItemList"] = new[] { new { subject = "Quote for " + subject, duedate = "2026-03-20", ownerrecno = owner, status = 1 } },
        };

        /// <summary>
        /// Builds an unsaved activity with both timestamps set to now. set runs last, so it can
        /// override any of these or add fields, such as Mastercrmactivityrecno for a repeat
        /// occurrence.
        /// </summary>
        private static Crmactivity Activity(string custCode, string subject, int recordType, LocalDateTime due, Action<Crmactivity> set = null)
        {
            var row = new Crmactivity
            {
                CustCode = custCode, Subject = subject, Recordtype = recordType, Duedate = due,
                Creationdate = LocalDateTime.FromDateTime(DateTime.Now), Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now),
            };
            set?.Invoke(row);
            return row;
        }

        /// <summary>
        /// Reads every activity of a customer code. The tests use it to find the recno of rows made
        /// through Create/, since they read nothing from that reply.
        /// </summary>
        private static async Task<JToken> ByCustomer(HttpClient client, string custCode) =>
            await client.GetJson(Base + "GetListByCustomerRecNo/" + custCode);

        [Fact]
        public async Task Create_meeting_saves_minutes_action_items_participants_and_the_timeline()
        {
            // The unique suffix lets createdByName, ownerName and the action item's ownerName be
            // matched to this user alone.
            var user = TestApi.User(u => u.UserName = "Owner " + TestApi.NewKey(""));
            var client = TestApi.Client(user.AuthToken);
            var cust = TestApi.NewKey("C");
            var deal = NewNumber();

            await client.PostJson(Base + "Create/", Meeting(cust, "Review", deal, user.UserId));

            var rows = await ByCustomer(client, cust);
            // One meeting plus the one action item it carries gives two rows for the customer.
            Assert.Equal(2, rows.Count());
            var meetingNo = (long)rows.Single(r => (int)r["recordtype"] == 1)["recno"];
            var action = rows.Single(r => (int)r["recordtype"] == 3);
            Assert.Equal("Quote for Review", (string)action["subject"]);
            // The action item points back to its meeting through relatedActivityRecno.
            Assert.Equal(meetingNo, (long)action["relatedActivityRecno"]);

            var edit = await client.GetJson(Base + "GetEditCrmActivityByActivityRecNo/" + meetingNo);
            Assert.Equal(0, (int)edit["status"]);
            // The due date takes the date of formattedDueDate and the time of starttime "10:30",
            // giving hour 10 and minute 30.
            Assert.Equal(10, (int)edit["duedate"]["hour"]);
            Assert.Equal(30, (int)edit["duedate"]["minute"]);
            Assert.Equal(user.UserName, (string)edit["createdByName"]);
            Assert.Equal(user.UserName, (string)edit["ownerName"]);
            // Of the three minutes sent, the one with an empty description is dropped. The other
            // two are numbered 1 and 2 in the order sent.
            Assert.Equal(new[] { "Rates agreed for Review", "Visit in May" }, edit["minuteList"].Select(m => (string)m["description"]));
            Assert.Equal(new[] { 1, 2 }, edit["minuteList"].Select(m => (int)m["lineNumber"]));
            var item = edit["actionItemList"].Single();
            Assert.Equal("Quote for Review", (string)item["subject"]);
            Assert.Equal(user.UserName, (string)item["ownerName"]);

            // Participants are checked in the activity_participant table: the comma-separated
            // emails become one row each, read in participant_id order. The column is aliased
            // "Value" because SqlQueryRaw of a scalar type reads a column of that name.
            using (var ctx = new localdbContext())
                Assert.Equal(new[] { "a@example.com", "b@example.com" }, ctx.Database
                    .SqlQueryRaw<string>("SELECT participant_name AS \"Value\" FROM activity_participant WHERE activity_recno = {0} ORDER BY participant_id", meetingNo).ToList());

            var log = await client.GetJson(Base + $"GetCrmTimeLineLogList/{deal}/0/1");
            // The timeline, read by deal number, holds an entry for the new meeting with action
            // type 4 and the name "Meeting Added ", including its trailing space.
            Assert.Contains(log, l => (long)l["submasterrecno"] == meetingNo && (string)l["actiontypename"] == "Meeting Added " && (int)l["actiontype"] == 4);
        }

        [Fact]
        public async Task Editing_a_meeting_rewrites_its_minutes_and_logs_what_changed()
        {
            var user = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var cust = TestApi.NewKey("C");
            var deal = NewNumber();
            await client.PostJson(Base + "Create/", Meeting(cust, "Plan", deal, user.UserId));
            var meetingNo = (long)(await ByCustomer(client, cust)).Single(r => (int)r["recordtype"] == 1)["recno"];
            var before = await client.GetJson(Base + "GetEditCrmActivityByActivityRecNo/" + meetingNo);
            // This minute's recno is sent back below, so the edit can update it in place.
            var kept = before["minuteList"].Single(m => (string)m["description"] == "Visit in May");

            var edited = Meeting(cust, "Plan B", deal, user.UserId);
            // Sending the recno makes Create/ update this meeting rather than add another one.
            edited["recno"] = meetingNo;
            edited["createdbyuser"] = user.UserId;
            edited["starttime"] = "14:00";
            // The new list keeps "Visit in May" under its recno with new text, adds one line
            // without a recno and leaves out "Rates agreed", which is then gone from the reply.
            edited["minuteList"] = new object[] { new { recno = (int)kept["recno"], description = "Visit in June" }, new { description = "New point" } };
            await client.PostJson(Base + "Create/", edited);

            var after = await client.GetJson(Base + "GetEditCrmActivityByActivityRecNo/" + meetingNo);
            Assert.Equal("Plan B", (string)after["subject"]);
            // The new starttime "14:00" moves the due hour from 10 to 14.
            Assert.Equal(14, (int)after["duedate"]["hour"]);
            Assert.Equal(user.UserName, (string)after["modifiedByName"]);
            Assert.Equal(new[] { "Visit in June", "New point" }, after["minuteList"].Select(m => (string)m["description"]));
            // The kept minute still has its recno, so it was updated, not re-created.
            Assert.Equal((int)kept["recno"], (int)after["minuteList"][0]["recno"]);
            // The edit sends the same one-item actionItemList again, and the meeting still has a
            // single action item.
            Assert.Single(after["actionItemList"]);

            var log = await client.GetJson(Base + $"GetCrmTimeLineLogList/{deal}/0/1");
            var update = log.First(l => (string)l["actiontypename"] == "Meeting Updated ");
            // The update entry lists only subject and location, each as old and new values in bold
            // joined by <br/>. The starttime change does not appear in it.
            Assert.Equal("Subject from <b>Plan</b> to <b>Plan B</b><br/>Location from <b>Room Plan</b> to <b>Room Plan B</b>", (string)update["description"]);
            // An edit of the past meeting that sends no minute list keeps its minutes.
            edited.Remove("minuteList");
            await client.PostJson(Base + "Create/", edited);
            Assert.Equal(2, (await client.GetJson(Base + "GetEditCrmActivityByActivityRecNo/" + meetingNo))["minuteList"].Count());
        }

        [Fact]
        public async Task Editing_a_repeated_task_for_all_upcoming_remakes_its_later_occurrences()
        {
            var user = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var cust = TestApi.NewKey("C");
            // The master is due 1 Oct with Repeattype 1 and Repeatends 2.
            var master = Activity(cust, "Call round", 3, new LocalDateTime(2026, 10, 1, 0, 0), a => { a.Repeattype = 1; a.Repeatends = 2; });
            TestApi.Insert(master);
            // Range(2, 2) gives days 2 and 3: two occurrences linked to the master by
            // Mastercrmactivityrecno. The cast to object fits Insert's object arguments.
            TestApi.Insert(Enumerable.Range(2, 2).Select(d => (object)Activity(cust, "Call round", 3, new LocalDateTime(2026, 10, d, 0, 0), a => a.Mastercrmactivityrecno = master.Recno)).ToArray());

            // With the all-upcoming flag, repeattype 1 and repeatedtimes 4, the series is remade
            // as four rows one day apart: 1, 2, 3 and 4 Oct.
            await client.PostJson(Base + "Create/", new
            {
                recno = master.Recno, subject = "Call round v2", recordtype = 3, custCode = cust, formattedDueDate = "2026-10-01T00:00:00",
                isRepeatFlagAllUpcomingActivity = 1, repeatflag = 1, repeattype = 1, repeatends = 2, repeatedtimes = 4,
            });

            var rows = (await ByCustomer(client, cust)).OrderBy(r => (int)r["duedate"]["day"]).ToList();
            // Exactly four rows come back, so the two seeded occurrences do not remain beside new
            // ones.
            Assert.Equal(new[] { 1, 2, 3, 4 }, rows.Select(r => (int)r["duedate"]["day"]));
            Assert.All(rows, r => Assert.Equal("Call round v2", (string)r["subject"]));
            // The master keeps its recno, and every later row points to it.
            Assert.Equal(master.Recno, (int)rows[0]["recno"]);
            Assert.All(rows.Skip(1), r => Assert.Equal(master.Recno, (long)r["mastercrmactivityrecno"]));
            // The caller is recorded as the master's modifiedbyuser.
            Assert.Equal(user.UserId, (string)rows[0]["modifiedbyuser"]);
        }

        [Fact]
        public async Task A_weekly_series_remade_for_all_upcoming_ends_on_its_end_date()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var cust = TestApi.NewKey("C");
            var master = Activity(cust, "Visit", 3, new LocalDateTime(2026, 10, 1, 0, 0), a => { a.Repeattype = 2; a.Repeatends = 3; });
            TestApi.Insert(master);
            TestApi.Insert(Activity(cust, "Visit", 3, new LocalDateTime(2026, 10, 8, 0, 0), a => a.Mastercrmactivityrecno = master.Recno));

            // With repeattype 2 and repeatends 3, the series runs in 7-day steps from 1 Oct until
            // formattedRepeatedDate, 22 Oct: that gives 1, 8, 15 and 22 Oct.
            await client.PostJson(Base + "Create/", new
            {
                recno = master.Recno, subject = "Visit", recordtype = 3, custCode = cust, formattedDueDate = "2026-10-01T00:00:00",
                isRepeatFlagAllUpcomingActivity = 1, repeatflag = 1, repeattype = 2, repeatends = 3, formattedRepeatedDate = "2026-10-22T00:00:00",
            });

            // Month and day are folded into one number for sorting, so 1 Oct becomes 1001.
            var days = (await ByCustomer(client, cust)).Select(r => (int)r["duedate"]["month"] * 100 + (int)r["duedate"]["day"]).OrderBy(d => d);
            Assert.Equal(new[] { 1001, 1008, 1015, 1022 }, days);
        }

        [Fact]
        public async Task Editing_a_task_stores_its_new_subject_location_and_dates()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var cust = TestApi.NewKey("C");
            var task = Activity(cust, "Ring back", 0, new LocalDateTime(2026, 10, 1, 0, 0));
            TestApi.Insert(task);

            await client.PostJson(Base + "Create/", new { recno = task.Recno, subject = "Ring back v2", location = "Office", recordtype = 0, custCode = cust, formattedDueDate = "2026-10-05T00:00:00" });

            // Still one row, so the post with a recno edited the task and did not add one.
            var row = (await ByCustomer(client, cust)).Single();
            Assert.Equal(new[] { "Ring back v2", "Office" }, new[] { (string)row["subject"], (string)row["location"] });
            Assert.Equal(5, (int)row["duedate"]["day"]);
        }

        [Fact]
        public async Task List_is_paged_filtered_and_shows_owner_and_priority()
        {
            var user = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var cust = TestApi.NewKey("C");
            // The priority is a dropdown row with a label unique to this test, and activities
            // refer to it by its Recno.
            var priority = new Crmdropdownlist { Entitytype = "Task", Fieldname = "Task Priority", Label = "High " + cust, Backgroundcolor = "red" };
            TestApi.Insert(priority);
            TestApi.Insert(
                Activity(cust, "Third", 0, new LocalDateTime(2026, 5, 3, 9, 0), a => { a.Location = "Depot North"; a.Status = 3; }),
                Activity(cust, "First", 0, new LocalDateTime(2026, 5, 1, 9, 0), a => { a.Ownerrecno = user.UserId; a.Priority = priority.Recno; }),
                Activity(cust, "Second", 2, new LocalDateTime(2026, 5, 2, 9, 0), a => a.Location = "Depot South"));

            var page1 = await client.GetJson(Base + $"list?custCode={cust}&limit=2&page=1");
            Assert.Equal(3, (int)page1["totalCount"]);
            // With limit 2, page 1 gives First then Second, though Third was inserted before them,
            // while totalCount still counts all three.
            Assert.Equal(new[] { "First", "Second" }, page1["results"].Select(r => (string)r["subject"]));
            Assert.Equal(user.UserName, (string)page1["results"][0]["ownerName"]);
            Assert.Equal("High " + cust, (string)page1["results"][0]["priorityValue"]);
            Assert.Equal("red", (string)page1["results"][0]["priorityBackColor"]);
            // No foreground colour is stored on the dropdown row, yet white comes back beside the
            // red background.
            Assert.Equal("white", (string)page1["results"][0]["priorityForeColor"]);
            // Second has no priority and gets an empty string, not null.
            Assert.Equal("", (string)page1["results"][1]["priorityValue"]);

            var page2 = await client.GetJson(Base + $"list?custCode={cust}&limit=2&page=2");
            Assert.Equal("Third", (string)page2["results"].Single()["subject"]);

            // These are three filters: status 3, the exact location "Depot South" (URL-encoded)
            // and a quickSearch matching Third's location "Depot North".
            Assert.Equal("Third", (string)(await client.GetJson(Base + $"list?custCode={cust}&status=3"))["results"].Single()["subject"]);
            Assert.Equal("Second", (string)(await client.GetJson(Base + $"list?custCode={cust}&location=Depot%20South"))["results"].Single()["subject"]);
            Assert.Equal("Third", (string)(await client.GetJson(Base + $"list?custCode={cust}&quickSearch=North"))["results"].Single()["subject"]);
        }

        [Fact]
        public async Task Reads_by_record_deal_lead_customer_and_meeting_date()
        {
            var user = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var cust = TestApi.NewKey("C");
            long deal = NewNumber(), lead = NewNumber();
            var priority = new Crmdropdownlist { Entitytype = "Task", Fieldname = "Task Priority", Label = "Low " + cust };
            TestApi.Insert(priority);
            // The date is a random day from 2400 onward, up to about 82 years later, so the
            // meeting-date searches below should find only this meeting.
            var day = new DateTime(2400, 1, 1).AddDays(Random.Shared.Next(0, 30000));
            // Isallday is 1, yet start and end times of 09:30 and 11:00 are set, and the date
            // search below matches on them.
            var meeting = Activity(cust, "Meet", 1, LocalDateTime.FromDateTime(day), a =>
            {
                a.Isallday = 1; a.Startdate = LocalDateTime.FromDateTime(day); a.Starttime = "09:30";
                a.Enddate = LocalDateTime.FromDateTime(day); a.Endtime = "11:00"; a.Priority = priority.Recno;
            });
            // There are seven deal steps on 1 to 7 June, and only step 1 has status 3.
            var dealRows = Enumerable.Range(1, 7).Select(i => Activity(cust, "Deal step " + i, 0, new LocalDateTime(2026, 6, i, 8, 0), a =>
            {
                a.Dealrecno = deal; a.Status = i == 1 ? 3 : 0;
            })).ToArray();
            TestApi.Insert(dealRows.Append(meeting).Append(Activity(cust, "Lead call", 2, new LocalDateTime(2026, 7, 1, 8, 0), a =>
            {
                a.Leadrecno = lead; a.Ownerrecno = user.UserId;
            })).ToArray());

            var one = await client.GetJson(Base + "GetCrmActivityByActivityRecNo/" + meeting.Recno);
            Assert.Equal("Meet", (string)one["subject"]);
            Assert.Equal("Low " + cust, (string)one["priorityValue"]);
            // Recno 0 gives 204 No Content rather than an empty object.
            Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync(Base + "GetCrmActivityByActivityRecNo/0")).StatusCode);

            var next = await client.GetJson(Base + "GetDealRecNoForNextActionList/" + deal);
            // The next-action list holds steps 2 to 6: step 1, with status 3, is left out, and
            // step 7 does not appear.
            Assert.Equal(new[] { "Deal step 2", "Deal step 3", "Deal step 4", "Deal step 5", "Deal step 6" }, next.Select(r => (string)r["subject"]));

            var byLead = (await client.GetJson(Base + "GetListByLeadRecNo/" + lead)).Single();
            Assert.Equal("Lead call", (string)byLead["subject"]);
            Assert.Equal(user.UserName, (string)byLead["ownerName"]);

            var byCustomer = await ByCustomer(client, cust);
            // The count is 9: seven deal steps, the meeting and the lead call.
            Assert.Equal(9, byCustomer.Count());
            // The meeting's priority row has no Backgroundcolor, and the customer list shows green
            // for it.
            Assert.Equal("green", (string)byCustomer.Single(r => (int)r["recno"] == meeting.Recno)["priorityBackColor"]);

            var d = day.ToString("yyyy-MM-dd");
            // The window 09:00 to 12:00 covers the meeting's 09:30 to 11:00 and finds it. The
            // window 10:00 to 12:00 starts after 09:30 and gives 204.
            var found = await client.GetJson(Base + $"GetCrmActivityByMeetingDate/{d}/09:00/{d}/12:00");
            Assert.Equal(meeting.Recno, (int)found["recno"]);
            Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync(Base + $"GetCrmActivityByMeetingDate/{d}/10:00/{d}/12:00")).StatusCode);
        }

        [Fact]
        public async Task Status_changes_cancel_delete_and_complete_with_the_customers_last_meeting()
        {
            var user = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var cust = TestApi.NewKey("C");
            // The customer row must exist, because the completion below stamps its LastMeetDate.
            TestApi.Insert(new Strcustr { CustCode = cust, BusName = "Customer " + cust });
            var due = new LocalDateTime(2026, 8, 1, 9, 0);
            var cancelMe = Activity(cust, "Cancel me", 0, due);
            var deleteMe = Activity(cust, "Delete me", 0, due);
            var untouched = Activity(cust, "Untouched", 0, due);
            var engagement = Activity(cust, "Engagement", 1, due, a => a.IsEngagementMeeting = true);
            var dropped = Activity(cust, "Dropped", 2, due);
            TestApi.Insert(cancelMe, deleteMe, untouched, engagement, dropped);

            // Status 3 is stored as sent and status 5 deletes the row, which then reads as 204.
            // Status 2 leaves the row at 0.
            await client.PostJson(Base + $"onChangeStatusActivity/{cancelMe.Recno}/3");
            await client.PostJson(Base + $"onChangeStatusActivity/{deleteMe.Recno}/5");
            await client.PostJson(Base + $"onChangeStatusActivity/{untouched.Recno}/2");
            Assert.Equal(3, (int)(await client.GetJson(Base + "GetCrmActivityByActivityRecNo/" + cancelMe.Recno))["status"]);
            Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync(Base + "GetCrmActivityByActivityRecNo/" + deleteMe.Recno)).StatusCode);
            Assert.Equal(0, (int)(await client.GetJson(Base + "GetCrmActivityByActivityRecNo/" + untouched.Recno))["status"]);

            // Complete sets status 2 and stores the outcome from actiontypename, the minutes from
            // description, the duration and a completion date. Cancel sets status 3 and a
            // cancellation date.
            await client.PostJson(Base + "saveActivityStatus/", new { submasterrecno = engagement.Recno, submastername = "Complete", actiontypename = "Agreed", description = "It's settled", durationMin = "45", masterrecno = engagement.Recno, recordtype = 1 });
            await client.PostJson(Base + "saveActivityStatus/", new { submasterrecno = dropped.Recno, submastername = "Cancel", actiontypename = "No answer", masterrecno = dropped.Recno, recordtype = 1 });

            var done = await client.GetJson(Base + "GetCrmActivityByActivityRecNo/" + engagement.Recno);
            Assert.Equal(2, (int)done["status"]);
            Assert.Equal("Agreed", (string)done["outcomeselected"]);
            Assert.Equal("It's settled", (string)done["activityminutes"]);
            Assert.Equal("45", (string)done["durationmin"]);
            // The cast to JObject fails on a JSON null, so this requires a filled date object.
            Assert.NotNull((JObject)done["completiondate"]);
            var cancelled = await client.GetJson(Base + "GetCrmActivityByActivityRecNo/" + dropped.Recno);
            Assert.Equal(3, (int)cancelled["status"]);
            Assert.NotNull((JObject)cancelled["cancellationdate"]);

            using (var ctx = new localdbContext())
                Assert.Equal(LocalDate.FromDateTime(DateTime.Now), ctx.Strcustrs.Single(c => c.CustCode == cust).LastMeetDate);

            var log = await client.GetJson(Base + $"GetCrmTimeLineLogList/{engagement.Recno}/0/1");
            Assert.Contains(log, l => (int)l["submasterrecno"] == engagement.Recno && (string)l["description"] == "It's settled");
        }

        [Fact]
        public async Task Notes_are_saved_updated_ordered_deleted_and_logged()
        {
            var user = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var activity = Activity(TestApi.NewKey("C"), "Noted", 0, new LocalDateTime(2026, 9, 1, 9, 0));
            TestApi.Insert(activity);

            // The first note has a title and two lines. The second has only text.
            await client.PostJson(Base + "SaveCrmActivityNotes/", new { activityRecNo = activity.Recno, title = "First", note = "line 1\nline 2", crmActivitySubject = "Noted" });
            await client.PostJson(Base + "SaveCrmActivityNotes/", new { activityRecNo = activity.Recno, note = "second" });
            var notes = await client.GetJson(Base + $"GetCrmActivityNotesList/ASC/{activity.Recno}");
            Assert.Equal(new[] { "line 1\nline 2", "second" }, notes.Select(n => (string)n["note"]));
            // viewNote turns each newline into <Br> for display.
            Assert.Equal("line 1<Br>line 2", (string)notes[0]["viewNote"]);
            Assert.Equal(user.UserName, (string)notes[0]["createdName"]);
            int first = (int)notes[0]["recNo"], second = (int)notes[1]["recNo"];

            await client.PostJson(Base + "SaveCrmActivityNotes/", new { recNo = first, activityRecNo = activity.Recno, title = "First", note = "changed", crmActivitySubject = "Noted" });
            // With "undefined" in the order slot, the updated note now comes after "second".
            Assert.Equal(new[] { "second", "changed" }, (await client.GetJson(Base + $"GetCrmActivityNotesList/undefined/{activity.Recno}")).Select(n => (string)n["note"]));

            // The chosen order is stored on the activity as notesorderby.
            await client.PostJson(Base + $"ChangeNotesOrderByByCrmActivityRecNo/{activity.Recno}/ASC");
            Assert.Equal("ASC", (string)(await client.GetJson(Base + "GetEditCrmActivityByActivityRecNo/" + activity.Recno))["notesorderby"]);
            await client.PostJson(Base + $"DeleteCrmActivityNotesByRecNo/{first}");
            Assert.Equal("second", (string)(await client.GetJson(Base + $"GetCrmActivityNotesList/DESC/{activity.Recno}")).Single()["note"]);

            // Only entries for these two notes are kept from the activity's timeline, and they
            // come newest first: the delete, the update, then the two adds.
            var log = (await client.GetJson(Base + $"GetCrmTimeLineLogList/{activity.Recno}/0/2"))
                .Where(l => (int)l["submasterrecno"] == first || (int)l["submasterrecno"] == second).ToList();
            Assert.Equal(new[] { "Note deleted", "Note updated", "Note added", "Note added" }, log.Select(l => (string)l["actiontypename"]));
            // log[3] is the oldest entry, the first add: the title and viewNote joined by <br/>.
            Assert.Equal("First<br/>line 1<Br>line 2", (string)log[3]["description"]);
            Assert.Equal("changed", (string)log[1]["description"]);
            // With 0 as the first key, the timeline is read by the note's own recno instead.
            var bySubMaster = await client.GetJson(Base + $"GetCrmTimeLineLogList/0/{first}/2");
            Assert.Contains(bySubMaster, l => (string)l["actiontypename"] == "Note updated");
        }

        [Fact]
        public async Task Documents_and_participant_users_of_a_meeting()
        {
            var key = TestApi.NewKey("P");
            // Both users' names carry the key. The lower-cased search returns only the manager,
            // the one with IsAccountManager set.
            var manager = TestApi.User(u => { u.UserName = "Manager " + key; u.IsAccountManager = true; });
            TestApi.User(u => u.UserName = "Clerk " + key);
            var client = TestApi.Client(manager.AuthToken);
            var meeting = Activity(TestApi.NewKey("C"), "Docs", 1, new LocalDateTime(2026, 9, 2, 9, 0));
            TestApi.Insert(meeting);

            // The document is posted with only the activity recno, and its creation date is filled
            // in as the current year.
            await client.PostJson(Base + "SaveDocument/", new { activityrecno = meeting.Recno });
            var doc = (await client.GetJson(Base + "GetMeetingDocumentList/" + meeting.Recno)).Single();
            Assert.Equal(meeting.Recno, (long)doc["activityrecno"]);
            Assert.Equal(DateTime.Now.Year, (int)doc["creationdate"]["year"]);

            var users = await client.GetJson(Base + "GetMeetingUserParticipantList/?quickSearch=" + key.ToLowerInvariant());
            Assert.Equal(manager.UserId, (string)users.Single()["userId"]);
        }

        [Fact]
        public async Task Meeting_pdf_holds_the_meetings_own_details_minutes_and_action_items()
        {
            var user = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var cust = TestApi.NewKey("C");
            // A second meeting for the same customer lets the last assertion show that the PDF
            // holds one meeting only.
            await client.PostJson(Base + "Create/", Meeting(cust, "Budget " + cust, NewNumber(), user.UserId));
            await client.PostJson(Base + "Create/", Meeting(cust, "Other " + cust, NewNumber(), user.UserId));
            var meetingNo = (long)(await ByCustomer(client, cust)).Single(r => (string)r["subject"] == "Budget " + cust)["recno"];

            var response = await client.GetAsync(Base + "CopeTemplate/" + meetingNo);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // CopeTemplate replies with the PDF as a base64 JSON string. The bytes are read as
            // Latin-1, the encoding the PDF text is written in, so plain Contains checks find each
            // line.
            var pdf = Convert.FromBase64String(JToken.Parse(await response.Content.ReadAsStringAsync()).Value<string>());
            var text = Encoding.Latin1.GetString(pdf);
            Assert.StartsWith("%PDF", text);
            Assert.Contains("Room Budget " + cust, text);
            Assert.Contains("Objective of Budget " + cust, text);
            Assert.Contains("a@example.com,b@example.com", text);
            // Table rows appear as cells joined by " | ", and the minute numbers 1 and 2 follow
            // the dropped empty minute.
            Assert.Contains("1 | Rates agreed for Budget " + cust, text);
            Assert.Contains("2 | Visit in May", text);
            Assert.Contains($"1 | {user.UserId} | Quote for Budget {cust} | 03/20/2026 00:00:00 | Pending", text);
            Assert.DoesNotContain("Other " + cust, text);

            // Recno 0 gives 204 No Content instead of a PDF.
            Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync(Base + "CopeTemplate/0")).StatusCode);
        }
    }
}
