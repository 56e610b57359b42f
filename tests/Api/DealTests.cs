/*
 * Drives the deal and deal-stage HTTP routes end to end with an authenticated client, seeding
 * customers, owners, leads, activities and locations straight into the database through
 * TestApi.Insert and reading every result back as JSON. Deals come from NewDeal, which posts fixed
 * defaults with optional overrides and recovers the record number from the customer's deal list.
 * Timeline reads the log entries for a record number and a record-type segment. Each test takes
 * fresh keys from TestApi.NewKey so its rows stay apart from other tests' rows. Several assertions
 * rely on list order, with stage rows and timeline entries read newest first.
 */
using System.Net;
using EntityModel.Models;
using Newtonsoft.Json.Linq;
using NodaTime;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>Deals and deal stages: create and edit, views and lists, notes, attachments, mass update, owner, delete, and stage changes.</summary>
    public class DealTests
    {
        /// <summary>
        /// Fixed timestamp for the creation and last-update fields of rows inserted directly rather
        /// than through the API.
        /// </summary>
        private static readonly LocalDateTime Jan2026 = new LocalDateTime(2026, 1, 1, 0, 0);

        /// <summary>Creates a deal through the route and returns its record number (the route answers nothing).</summary>
        private static async Task<int> NewDeal(HttpClient client, string custCode, object extra = null)
        {
            // Defaults every test deal starts from: amount 1000, stage 1 and probability 20, which
            // later tests rely on, for example 1000 at 75 percent giving 750.
            var body = JObject.FromObject(new { dealname = "Big deal", amount = 1000, custCode, stage = 1, probabilitypercentage = 20, dealsource = 2, dealstatus = 1, closingDateFormatted = "2027-03-01T00:00:00" });
            // Merge replaces same-named properties, so passing new { stage = 2 } turns the default
            // stage 1 into 2 and leaves the other defaults as they are.
            if (extra != null) body.Merge(JObject.FromObject(extra));
            await client.PostJson("V22/Api/Deal/Create", body);
            // With DESC the customer's newest deal comes first, so after two calls for one
            // customer the second call returns the second deal's number.
            var list = await client.GetJson($"V22/Api/Deal/list?custcode={custCode}&direction=DESC");
            return (int)list["results"][0]["recno"];
        }

        /// <summary>
        /// The tests pass "1" for deal entries, "2" for note entries, "4" for stage-form entries
        /// and "6" for attachment entries, and read entries newest first.
        /// </summary>
        private static async Task<JToken> Timeline(HttpClient client, long masterRecNo, string recordTypes) =>
            await client.GetJson($"V22/Api/Deal/GetCrmTimeLineLogList/{masterRecNo}/0/{recordTypes}");

        [Fact]
        public async Task Create_deal_shows_in_list_view_lead_list_with_its_first_stage_and_timeline()
        {
            // Every route call goes through a client carrying a test user's auth token.
            var client = TestApi.Client(TestApi.User().AuthToken);
            var custCode = TestApi.NewKey("C");
            var owner = new Itgslspr { SmanCode = TestApi.NewKey("S"), SmanName = "Sam Seller" };
            var lead = new Lead { Title = "Lead title", Firstname = "Ann", Lastname = "Lee", Country = "AU", Countryname = "Australia", Creationdate = Jan2026, Lastupdateddate = Jan2026 };
            // Customer, owner and lead rows must exist before the deal so the list and view can
            // resolve their names.
            TestApi.Insert(new Strcustr { CustCode = custCode, BusName = "Acme Pty" }, owner, lead);

            // The owner is referenced by its salesperson code and the lead by its record number.
            var recNo = await NewDeal(client, custCode, new { dealownerrecno = owner.SmanCode, leadrecno = lead.Recno, stage = 2 });

            var row = (await client.GetJson($"V22/Api/Deal/list?custcode={custCode}"))["results"][0];
            Assert.Equal("Acme Pty", (string)row["customerName"]);
            Assert.Equal("Sam Seller", (string)row["dealOwnerName"]);
            // In the deal list the lead name is first and last name joined, while the by-lead list
            // below shows the lead's title under the same field.
            Assert.Equal("Ann Lee", (string)row["leadByName"]);
            Assert.Equal("Needs Analysis", (string)row["stageName"]);

            var view = await client.GetJson($"V22/Api/Deal/GetView/{recNo}");
            Assert.Equal("Acme Pty", (string)view["customerName"]);
            Assert.Equal("Sam Seller", (string)view["dealOwnerName"]);
            // The year comes from the default closingDateFormatted string.
            Assert.Equal(2027, (int)view["closingdate"]["year"]);
            // The initial probability is the default 20 percent the deal was created with.
            Assert.Equal(20, (int)view["initialprobabilitypercentage"]);
            Assert.Equal("Big deal", (string)(await client.GetJson($"V22/Api/Deal/{recNo}"))["dealname"]);

            var byLead = await client.GetJson($"V22/Api/Deal/GetListbyLeadRecNo?Leadrecno={lead.Recno}");
            Assert.Equal("Lead title", (string)Assert.Single(byLead)["leadByName"]);

            // Creating a deal also writes exactly one stage row carrying the deal's stage and
            // amount.
            var stage = Assert.Single(await client.GetJson($"V22/Api/DealStage/GetDealStageList/{recNo}"));
            Assert.Equal(2, (int)stage["stage"]);
            Assert.Equal(1000, (double)stage["amount"]);

            Assert.Contains(await Timeline(client, recNo, "1"), x => (string)x["actiontypename"] == "Deal Created");

            // Its activities are read by the deal's number through the lead-based query.
            TestApi.Insert(new Crmactivity { Leadrecno = recNo, Subject = "Call", Creationdate = Jan2026, Lastupdateddate = Jan2026 });
            var withActivities = await client.GetJson($"V22/Api/Deal/GetDealWithActiviesListByDealRecNo/{recNo}");
            Assert.Contains(withActivities["crmActivityList"], x => (string)x["subject"] == "Call");
        }

        [Fact]
        public async Task Editing_a_deal_updates_it_and_replaces_its_stage_rows()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var custCode = TestApi.NewKey("C");
            var recNo = await NewDeal(client, custCode);

            // Posting to Create with an existing recno edits that deal instead of adding one.
            await client.PostJson("V22/Api/Deal/Create", new { recno = recNo, dealname = "Renamed", amount = 900, custCode, stage = 3, probabilitypercentage = 40, closingDateFormatted = "2027-09-01T00:00:00" });

            var view = await client.GetJson($"V22/Api/Deal/GetView/{recNo}");
            Assert.Equal("Renamed", (string)view["dealname"]);
            Assert.Equal(900, (double)view["amount"]);
            Assert.Equal(9, (int)view["closingdate"]["month"]);
            // Still a single stage row after the edit, so the edit replaces the stage row rather
            // than adding one.
            var stage = Assert.Single(await client.GetJson($"V22/Api/DealStage/GetDealStageList/{recNo}"));
            Assert.Equal(3, (int)stage["stage"]);
            Assert.Equal(40, (int)stage["probabilitypercentage"]);
            // StartsWith is used because the description continues with the other changed fields
            // after the name and amount lines, which are joined by br tags.
            Assert.Contains(await Timeline(client, recNo, "1"), x => (string)x["actiontypename"] == "Deal Updated"
                && ((string)x["description"]).StartsWith("Deal Name was updated from <b>Big deal</b> to <b>Renamed</b><br/>Amount was updated from <b>1000</b> to <b>900</b>"));
        }

        [Fact]
        public async Task Deal_notes_and_attachments_save_edit_order_and_delete()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var recNo = await NewDeal(client, TestApi.NewKey("C"));
            var activity = new Crmactivity { Dealrecno = recNo, Subject = "Visit", Creationdate = Jan2026, Lastupdateddate = Jan2026 };
            TestApi.Insert(activity);

            // The empty filename entry is dropped, so only a.pdf is expected on the saved note.
            await client.PostJson("V22/Api/Deal/SaveDealNotes/", new { dealrecno = recNo, activityrecno = activity.Recno, title = "T", note = "N", dealNotesAttachmentList = new[] { new { filename = "a.pdf" }, new { filename = "" } } });
            // A trailing activity segment of 0 still returns the note tied to the activity.
            var note = Assert.Single(await client.GetJson($"V22/Api/Deal/GetDealNotesList/{recNo}/DESC/0/"));
            Assert.Equal("Visit", (string)note["crmActivitySubject"]);
            Assert.Equal("a.pdf", (string)Assert.Single(note["dealNotesAttachmentList"])["filename"]);
            var noteRecNo = (int)note["recno"];

            // Saving with the note's recno edits it in place.
            await client.PostJson("V22/Api/Deal/SaveDealNotes/", new { recno = noteRecNo, dealrecno = recNo, activityrecno = activity.Recno, title = "T2", note = "N" });
            Assert.Equal("T2", (string)(await client.GetJson($"V22/Api/Deal/GetDealNotesList/{recNo}/DESC/{activity.Recno}/"))[0]["title"]);
            // Note entries are kept under the activity's number.
            var noteLog = (await Timeline(client, activity.Recno, "2")).Where(x => (long)x["submasterrecno"] == noteRecNo).Select(x => (string)x["actiontypename"]);
            // Newest entry first: the update appears ahead of the original add.
            Assert.Equal(new[] { "Note updated", "Note added" }, noteLog);

            // The notes order is kept on the deal itself, as the view shows.
            await client.PostJson($"V22/Api/Deal/ChangeNotesOrderByByDealRecNo/{recNo}/ASC");
            Assert.Equal("ASC", (string)(await client.GetJson($"V22/Api/Deal/GetView/{recNo}"))["notesorderby"]);

            await client.PostJson($"V22/Api/Deal/DeleteDealNoteByNoteRecNo/{noteRecNo}");
            Assert.Empty(await client.GetJson($"V22/Api/Deal/GetDealNotesList/{recNo}/DESC/0/"));
            // Deleting a note is checked directly in the database to confirm its attachment rows
            // go too.
            using (var ctx = new localdbContext())
                Assert.Empty(ctx.Dealnotesattachments.Where(x => x.Dealnotesrecno == noteRecNo));

            await client.PostJson("V22/Api/Deal/SaveDealAttachment/", new { dealrecno = recNo, filename = "spec.docx", size = 10 });
            var attachment = Assert.Single(await client.GetJson($"V22/Api/Deal/GetDealAttachmentList/{recNo}/0"));
            // Saving again with the attachment's recno renames it instead of adding a second row.
            await client.PostJson("V22/Api/Deal/SaveDealAttachment/", new { recno = (int)attachment["recno"], dealrecno = recNo, filename = "spec2.docx", size = 12 });
            Assert.Equal("spec2.docx", (string)Assert.Single(await client.GetJson($"V22/Api/Deal/GetDealAttachmentList/{recNo}/0"))["filename"]);
            var attachmentLog = (await Timeline(client, recNo, "6")).Where(x => (int)x["submasterrecno"] == (int)attachment["recno"]).Select(x => (string)x["actiontypename"]);
            Assert.Equal(new[] { "Attachment updated", "Attachment added" }, attachmentLog);

            // A note with no activity is kept under the deal's number.
            await client.PostJson("V22/Api/Deal/SaveDealNotes/", new { dealrecno = recNo, title = "Loose", note = "N" });
            // The description of a note entry starts with the note's title.
            Assert.Contains(await Timeline(client, recNo, "2"), x => (string)x["actiontypename"] == "Note added" && ((string)x["description"]).StartsWith("Loose"));
        }

        [Fact]
        public async Task Mass_update_owner_change_and_delete_of_selected_deals()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var custCode = TestApi.NewKey("C");
            var a = await NewDeal(client, custCode);
            // Created second, so NewDeal returns this deal as the newest; its probability override
            // is 50.
            var b = await NewDeal(client, custCode, new { probabilitypercentage = 50 });

            // The route takes comma-separated record numbers, then a field name, then the new
            // value.
            await client.PostJson($"V22/Api/Deal/DealMassUpdateByDealRecNos/{a},{b}/amount/500");
            // Expected revenue of the amount update is amount over each deal's own probability.
            Assert.Equal(25, (double)(await client.GetJson($"V22/Api/Deal/GetView/{a}"))["expectedrevenue"]);
            // Worked numbers: deal a has probability 20, so 500 / 20 = 25; deal b has 50, so 500 /
            // 50 = 10.
            Assert.Equal(10, (double)(await client.GetJson($"V22/Api/Deal/GetView/{b}"))["expectedrevenue"]);
            // Status 3 shows as Contacted and replaces the default status 1, shown as Attempted to
            // Contact in the log check below.
            await client.PostJson($"V22/Api/Deal/DealMassUpdateByDealRecNos/{a},{b}/dealStatus/3");
            await client.PostJson($"V22/Api/Deal/DealMassUpdateByDealRecNos/{a}/closingDate/2028-01-15");
            // Moving deal a to stage 5 also sets its probability to 75, as asserted below.
            await client.PostJson($"V22/Api/Deal/DealMassUpdateByDealRecNos/{a}/stage/5");
            // The owner change is a GET route taking the deal number and the new owner code.
            await client.GetJson($"V22/Api/Deal/onChangeDealOwner/{a}/OWNER2");

            var view = await client.GetJson($"V22/Api/Deal/GetView/{a}");
            Assert.Equal(500, (double)view["amount"]);
            Assert.Equal("Contacted", (string)view["dealStatusName"]);
            Assert.Equal(2028, (int)view["closingdate"]["year"]);
            Assert.Equal(5, (int)view["stage"]);
            Assert.Equal(75, (int)view["probabilitypercentage"]);
            Assert.Equal("OWNER2", (string)view["dealownerrecno"]);
            // Filtering by the new owner returns only deal a, since b kept the old owner.
            Assert.Equal(new[] { a }, (await client.GetJson($"V22/Api/Deal/list?custcode={custCode}&dealOwnerRecNo=OWNER2"))["results"].Select(r => (int)r["recno"]));
            var log = (await Timeline(client, a, "1")).Select(x => (string)x["description"]).ToList();
            Assert.Contains("Amount was updated from <b>1000</b> to <b>500</b>", log);
            Assert.Contains("Deal Status was updated from <b>Attempted to Contact</b> to <b>Contacted</b>", log);

            // A field name that is no plain column name is refused, and nothing changes.
            var refused = await client.PostAsync($"V22/Api/Deal/DealMassUpdateByDealRecNos/{a}/amount%3Bx/1", null);
            Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
            Assert.Equal(500, (double)(await client.GetJson($"V22/Api/Deal/GetView/{a}"))["amount"]);

            // Deletes both deals at once, leaving the customer with no deals.
            await client.PostJson($"V22/Api/Deal/DealDeleteByDealRecNos/{a},{b}");
            Assert.Equal(0, (int)(await client.GetJson($"V22/Api/Deal/list?custcode={custCode}"))["totalCount"]);
        }

        [Fact]
        public async Task Stage_change_by_deal_sets_probability_revenue_and_keeps_the_history()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var recNo = await NewDeal(client, TestApi.NewKey("C"));

            await client.PostJson($"V22/Api/DealStage/SaveDealStageByDealRecNo/{recNo}/5");
            // The same stage is posted twice on purpose to check that the repeat adds no row.
            await client.PostJson($"V22/Api/DealStage/SaveDealStageByDealRecNo/{recNo}/5");

            var stages = await client.GetJson($"V22/Api/DealStage/GetDealStageList/{recNo}");
            // Two rows are the creation row plus one stage-5 row, so the repeated call added
            // nothing, and index 0 is the newest.
            Assert.Equal(2, stages.Count());
            Assert.Equal(5, (int)stages[0]["stage"]);
            Assert.Equal(75, (int)stages[0]["probabilitypercentage"]);
            // Worked number: amount 1000 at 75 percent gives 750.
            Assert.Equal(750, (double)stages[0]["expectedrevenue"]);
            Assert.Equal(1, (int)stages[0]["previousstage"]);
            // The previous values are the deal's defaults, stage 1 and 20 percent.
            Assert.Equal(20, (int)stages[0]["previousprobabilitypercentage"]);
            // The older creation row has a duration of 0.
            Assert.Equal(0, (int)stages[1]["stageduration"]);
            var view = await client.GetJson($"V22/Api/Deal/GetView/{recNo}");
            Assert.Equal(5, (int)view["stage"]);
            Assert.Equal(750, (double)view["expectedrevenue"]);

            // Back to Qualification: 10 percent, since the deal began above 0.
            await client.PostJson($"V22/Api/DealStage/SaveDealStageByDealRecNo/{recNo}/1");
            // Worked number: 1000 at 10 percent gives 100.
            Assert.Equal(100, (double)(await client.GetJson($"V22/Api/Deal/GetView/{recNo}"))["expectedrevenue"]);
            // The paged stage list counts the creation row, the stage-5 row and this new stage-1
            // row.
            Assert.Equal(3, (int)(await client.GetJson($"V22/Api/DealStage/list?dealRecNo={recNo}"))["totalCount"]);
            // Stage log texts put spaces inside the bold tags, unlike the field-change texts of
            // deal edits.
            Assert.Contains(await Timeline(client, recNo, "1"), x => ((string)x["description"]).EndsWith("Stage was updated from <b> Qualification </b> to <b> Proposal/Price Quote</b>"));
        }

        [Fact]
        public async Task Stage_create_and_edit_through_the_form()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var recNo = await NewDeal(client, TestApi.NewKey("C"));

            // The form sends stage 7 with no probability, and the deal still ends at 100 percent,
            // so 800 at 100 percent gives expected revenue 800.
            await client.PostJson("V22/Api/DealStage/Create/", new { dealrecno = recNo, stage = 7, previousstage = 1, amount = 800, formattedClosingdate = "2027-08-01T00:00:00" });
            var view = await client.GetJson($"V22/Api/Deal/GetView/{recNo}");
            Assert.Equal(7, (int)view["stage"]);
            Assert.Equal(100, (int)view["probabilitypercentage"]);
            Assert.Equal(800, (double)view["expectedrevenue"]);
            Assert.Equal(8, (int)view["closingdate"]["month"]);

            // Index 0 is the newest stage row, the one just created for stage 7.
            var won = (await client.GetJson($"V22/Api/DealStage/GetDealStageList/{recNo}"))[0];
            // Sending the row's recno makes the form edit that stage row instead of adding one.
            await client.PostJson("V22/Api/DealStage/Create/", new { recno = (int)won["recno"], dealrecno = recNo, stage = 7, previousstage = 1, amount = 800, probabilitypercentage = 100, previousprobabilitypercentage = 20, expectedrevenue = 800, reason = "signed", formattedClosingdate = "2027-08-01T00:00:00" });
            var edited = (await client.GetJson($"V22/Api/DealStage/GetDealStageList/{recNo}"))[0];
            Assert.Equal("signed", (string)edited["reason"]);
            // The edit keeps the row's creation date and creator.
            Assert.Equal(((int)won["creationdate"]["year"], (int?)won["createdbyrecno"]), ((int)edited["creationdate"]["year"], (int?)edited["createdbyrecno"]));
            // Entries from the stage form are read under record type 4.
            Assert.Contains(await Timeline(client, recNo, "4"), x => ((string)x["description"]).EndsWith("Stage was updated from <b> Qualification </b> to <b> Closed Won</b>"));
        }

        [Fact]
        public async Task GetTransport_lists_the_locations()
        {
            var code = TestApi.NewKey("L");
            // A location row seeded with a fresh code so it can be picked out of the list.
            TestApi.Insert(new Oxclocar { Type = "D", Code = code, Name = "Depot" });

            var list = await TestApi.Client(TestApi.User().AuthToken).GetJson("V22/Api/Deal/GetTransport");

            // Contains is used because the list also holds locations seeded by other tests.
            Assert.Contains(list, x => (string)x["code"] == code && (string)x["name"] == "Depot");
        }
    }
}
