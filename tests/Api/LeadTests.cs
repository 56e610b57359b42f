/*
 * Drives the lead routes end to end through the shared test host. Each test makes its own user and
 * client, creates a lead through NewLead, then calls further routes and checks both the JSON
 * replies and the rows left in the database. Timeline reads the log rows straight from a new
 * context, so the tests can check which log entries each call wrote and in what order. Customer
 * codes and user ids come from NewKey, so rows from earlier runs do not collide with the ones a
 * test looks up.
 */
using EntityModel.Models;
using NodaTime;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>Leads: create and edit with their logs, views, owner/stage/prospect changes, notes and the timeline.</summary>
    public class LeadTests
    {
        /// <summary>
        /// Posts a lead with no recno, so the route creates it rather than edits it, and returns
        /// the recno from the reply; the description has a newline so later checks can see it kept
        /// raw in one field and turned into &lt;Br&gt; in another.
        /// </summary>
        private static async Task<int> NewLead(HttpClient client, string owner, string custCode, string title = "Lead title")
        {
            var lead = await client.PostJson("V22/Api/lead/createLead", new
            {
                firstname = "Ann", lastname = "Lee", companyname = "Acme", title, description = "line1\nline2",
                salesreprecno = owner, custCode, country = "AU", countryname = "Australia", leadsource = 2,
            });
            return (int)lead["recno"];
        }

        /// <summary>
        /// Returns the timeline rows for a lead in insertion order by Recno, filtered on Recordtype
        /// 3 as well as the master recno, so tests can assert the exact sequence of actions.
        /// </summary>
        private static List<Crmtimelinelog> Timeline(long masterRecNo)
        {
            // A fresh context per call reads the rows the host has committed instead of anything a
            // longer-lived context might hold.
            using var ctx = new localdbContext();
            return ctx.Crmtimelinelogs.Where(x => x.Masterrecno == masterRecNo && x.Recordtype == 3).OrderBy(x => x.Recno).ToList();
        }

        [Fact]
        public async Task CreateLead_new_and_edited_keeps_its_logs_and_the_view_reads_it_back()
        {
            var user = TestApi.User();
            var custCode = TestApi.NewKey("C");
            // The customer row must exist before the lead so that the view can resolve its BusName
            // into customerName.
            TestApi.Insert(new Strcustr { CustCode = custCode, BusName = "Acme Pty" });
            var client = TestApi.Client(user.AuthToken);

            var recNo = await NewLead(client, user.UserId, custCode);

            var view = await client.GetJson($"V22/Api/lead/GetView/{recNo}");
            Assert.Equal("line1\nline2", (string)view["description"]);
            Assert.Equal("Acme Pty", (string)view["customerName"]);
            Assert.Equal(user.UserName, (string)view["salesRepName"]);
            // A new lead with no stage reads back as "-", and its notes order starts as DESC.
            Assert.Equal("-", (string)view["leadstage"]);
            Assert.Equal("DESC", (string)view["notesorderby"]);

            // Edited through the same route: a new owner writes an assignment log, the same owner none.
            var other = TestApi.User();
            await client.PostJson("V22/Api/lead/createLead", new { recno = recNo, firstname = "Ann", companyname = "Acme 2", title = "Lead title", description = "d", salesreprecno = other.UserId, salesRepOldRecNo = user.UserId, custCode });
            await client.PostJson("V22/Api/lead/createLead", new { recno = recNo, firstname = "Ann", companyname = "Acme 3", title = "Lead title", description = "d", salesreprecno = other.UserId, salesRepOldRecNo = other.UserId, custCode });

            view = await client.GetJson($"V22/Api/lead/GetView/{recNo}");
            Assert.Equal("Acme 3", (string)view["companyname"]);
            Assert.Equal(other.UserName, (string)view["salesRepName"]);
            // Two assignment rows are expected: one from creation for the first owner, and one
            // from the first edit for the new owner; the second edit adds none.
            using (var ctx = new localdbContext())
                Assert.Equal(new[] { user.UserId, other.UserId }, ctx.Leadassignlogs.Where(x => x.Leadrecno == recNo).OrderBy(x => x.Recno).Select(x => x.Mastercurrentrecno).ToArray());
            // Creation logs "Lead Added", and each of the two edits logs "Lead updated", whether
            // or not the owner changed.
            Assert.Equal(new[] { "Lead Added", "Lead updated", "Lead updated" }, Timeline(recNo).Where(x => x.Actiontypename.StartsWith("Lead")).Select(x => x.Actiontypename));

            // Filtering the list by recNo yields exactly this lead, carrying the company name from
            // the last edit.
            var list = await client.GetJson($"V22/Api/lead/list?recNo={recNo}");
            Assert.Equal(1, (int)list["totalCount"]);
            Assert.Equal("Acme 3", (string)list["results"][0]["companyname"]);
            // The customer code is fresh for this test, so this lead is the only one listed under
            // it.
            var byCustomer = await client.GetJson($"V22/Api/lead/GetListByCustomerRecNo/{custCode}");
            Assert.Equal(recNo, (int)Assert.Single(byCustomer)["recno"]);

            var timeline = await client.GetJson($"V22/Api/lead/GetLeadTimeLineByLeadRecNo?masterRecNo={recNo}");
            Assert.Contains(timeline["results"], x => (string)x["actiontypename"] == "Lead Added");

            // A lead with no description is saved too.
            Assert.True((int)(await client.PostJson("V22/Api/lead/createLead", new { firstname = "Bo", companyname = "Plain", title = "No description", salesreprecno = user.UserId }))["recno"] > 0);

            // An unknown lead gives an empty lead, not an error.
            Assert.Equal(0, (int)(await client.GetJson("V22/Api/lead/GetView/999999999"))["recno"]);
        }

        /// <summary>
        /// Four activities are stored out of date order, two due in the future and two in the past,
        /// and the route must pick the nearest date on each side.
        /// </summary>
        [Fact]
        public async Task Lead_with_activities_picks_next_and_previous_dates()
        {
            var user = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var recNo = await NewLead(client, user.UserId, TestApi.NewKey("C"));
            // Only the due year varies between activities; the creation and update dates are fixed
            // so they cannot influence which one is picked.
            Crmactivity Activity(string subject, int year) => new Crmactivity
            {
                Leadrecno = recNo, Subject = subject, Duedate = new LocalDateTime(year, 5, 1, 9, 0),
                Creationdate = new LocalDateTime(2026, 1, 1, 0, 0), Lastupdateddate = new LocalDateTime(2026, 1, 1, 0, 0),
            };
            var future = Activity("Future call", 2099);
            var past = Activity("Past call", 2001);
            // After Insert saves them, future.Recno holds the stored key that the next request
            // names.
            TestApi.Insert(future, past, Activity("Nearer call", 2090), Activity("Later past call", 2020));

            var lead = await client.GetJson($"V22/Api/lead/GetLeadWithActiviesListByLeadRecNo/{recNo}/{future.Recno}");
            Assert.Equal("Future call", (string)lead["crmActivities"]["subject"]);
            Assert.Contains(lead["crmActivitiesList"], x => (string)x["subject"] == "Past call");
            Assert.Equal(user.UserName, (string)lead["leadOwnerName"]);
            // The view description is the raw text with each newline replaced by <Br>.
            Assert.Equal("line1\nline2".Replace("\n", "<Br>"), (string)lead["viewDescription"]);
            // The nearest on each side, whatever order the activities were stored in.
            Assert.Contains("2090", (string)lead["nextActionedDate"]);
            Assert.Contains("2020", (string)lead["prevActionedDate"]);

            // An activity that is not the lead's: no activity and no list.
            lead = await client.GetJson($"V22/Api/lead/GetLeadWithActiviesListByLeadRecNo/{recNo}/999999999");
            // Casting a JSON null to string gives null, so these checks pass when the reply holds
            // null for both fields.
            Assert.Null((string)lead["crmActivities"]);
            Assert.Null((string)lead["crmActivitiesList"]);
        }

        [Fact]
        public async Task Lead_notes_save_edit_order_and_delete()
        {
            var user = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var recNo = await NewLead(client, user.UserId, TestApi.NewKey("C"));

            await client.PostJson("V22/Api/lead/SaveLeadNotes/", new { leadRecNo = recNo, title = "First", note = "a\nb" });
            // The route takes the lead recno, then 0, then the sort order.
            var notes = await client.GetJson($"V22/Api/lead/GetLeadNotesList/{recNo}/0/DESC");
            var note = Assert.Single(notes["results"]);
            Assert.Equal("a\nb", (string)note["note"]);
            // The raw note is kept as stored, while viewNote has each newline replaced by <Br>.
            Assert.Equal("a<Br>b", (string)note["viewNote"]);
            Assert.Equal(user.UserName, (string)note["createdName"]);
            var noteRecNo = (long)note["recNo"];

            // Passing the note's recNo turns the save into an edit of that note instead of a
            // second note.
            await client.PostJson("V22/Api/lead/SaveLeadNotes/", new { recNo = noteRecNo, leadRecNo = recNo, title = "First", note = "changed" });
            Assert.Equal("changed", (string)(await client.GetJson($"V22/Api/lead/GetLeadNotesList/{recNo}/0/DESC"))["results"][0]["note"]);

            // The order flag is stored on the lead itself, so GetView is where it reads back.
            await client.PostJson($"V22/Api/lead/ChangeNotesOrderByDealRecNo/{recNo}/ASC");
            Assert.Equal("ASC", (string)(await client.GetJson($"V22/Api/lead/GetView/{recNo}"))["notesorderby"]);

            await client.PostJson($"V22/Api/lead/DeleteLeadNoteByRecNo/{noteRecNo}");
            Assert.Equal(0, (int)(await client.GetJson($"V22/Api/lead/GetLeadNotesList/{recNo}/0/DESC"))["totalCount"]);

            var log = Timeline(recNo).Where(x => x.Actiontypename.StartsWith("Note")).ToList();
            Assert.Equal(new[] { "Note added", "Note updated", "Note deleted" }, log.Select(x => x.Actiontypename));
            // The added entry joins the title and note with <br/>, while the update and delete
            // entries carry only the note text, which was "changed" at both points.
            Assert.Equal(new[] { "First<br/>a<Br>b", "changed", "changed" }, log.Select(x => x.Description));
        }

        [Fact]
        public async Task Prospect_owner_and_stage_changes_are_stored_with_their_logs()
        {
            var user = TestApi.User();
            var other = TestApi.User();
            var client = TestApi.Client(user.AuthToken);
            var recNo = await NewLead(client, user.UserId, TestApi.NewKey("C"));

            await client.PostJson($"V22/Api/lead/onConvertedToProspect/{recNo}");
            await client.PostJson($"V22/Api/lead/onChangeLeadOwner/{recNo}/{other.UserId}");
            await client.PostJson("V22/Api/lead/onChangeStage/", new { recno = recNo, leadstage = "7", stageRemarks = "qualified" });
            // The same stage again changes nothing.
            await client.PostJson("V22/Api/lead/onChangeStage/", new { recno = recNo, leadstage = "7", stageRemarks = "again" });

            var view = await client.GetJson($"V22/Api/lead/GetView/{recNo}");
            Assert.Equal(1, (int)view["isconvertedtoprospect"]);
            Assert.Equal(other.UserId, (string)view["salesreprecno"]);
            Assert.Equal("7", (string)view["leadstage"]);

            using var ctx = new localdbContext();
            Assert.Equal(other.UserId, ctx.Leadassignlogs.Where(x => x.Leadrecno == recNo).OrderBy(x => x.Recno).Last().Mastercurrentrecno);
            // Only one change row exists, which shows that the repeated stage 7 wrote nothing.
            var change = Assert.Single(ctx.Leadchangelogs.Where(x => x.Leadrecno == recNo));
            Assert.Equal("Stage Changed", change.Changetype);
            Assert.Equal("qualified", change.Remarks);
            // The stage remarks are also saved once as a lead note; the repeated call's remarks
            // are not.
            Assert.Equal("qualified", Assert.Single(ctx.Leadnotes.Where(x => x.LeadRecNo == recNo)).Note);
        }
    }
}
