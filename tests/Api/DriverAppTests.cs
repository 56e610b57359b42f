/*
 * Exercises the driver app's test endpoints end to end by signing in as a mobile user, seeding
 * rows straight into the database through TestApi.Insert and localdbContext, posting JSON
 * requests, and then checking both the JSON that comes back and the rows left behind. Each test
 * takes a fresh random carrier id so that what it lists is limited to the rows it seeded. The
 * mobile properties written by Prop stay in the shared table after a test, so each test that
 * depends on one sets it first. Tasks move through stage numbers 10, 30, 35, 40 and 60, and the
 * tests read these back after each call.
 */
using EntityModel.Models;
using Newtonsoft.Json.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>The driver app's requests under V22/Api/Test, with a driver's token from Login/DriverLogin.</summary>
    public class DriverAppTests
    {
        private const string Base = "V22/Api/Test/";

        /// <summary>
        /// Signs in through the driver login route and asks for the ROLE_MOBILE_USER role, giving
        /// an authenticated client and the user whose UserId every request body carries.
        /// </summary>
        private static Task<(HttpClient client, Igxxusere user)> Driver() => TestApi.SignIn("V22/Api/Login/DriverLogin", "ROLE_MOBILE_USER");

        /// <summary>
        /// Picks a carrier id from 1,000,000 up to int.MaxValue, upper bound excluded, so a test's
        /// carrier is most likely unused by rows from other tests or earlier runs.
        /// </summary>
        private static int NewCarrier() => Random.Shared.Next(1_000_000, int.MaxValue);

        /// <summary>A manifest and one of its consignments for the carrier, with a pallet row, an item and its product.</summary>
        private static (Oxcmfste man, Oxcconne con) Consignment(int carrier, int stage = 1, string status = "ACC")
        {
            // The consignment points to the manifest by ManNo, not DocNo, and gets its own service
            // code so that exactly one Oxcsertr row, described as Express, matches it.
            var man = new Oxcmfste { ManNo = TestApi.NewKey("M"), Carrierid = carrier, FromLoc = "MEL", ToLoc = "SYD", Complete = "N" };
            var con = new Oxcconne { RefNo = TestApi.NewKey("C"), Carrierid = carrier, StageNum = stage, DocStatus = status, ManNo = man.ManNo, CustCode = "CUST", RecName = "Receiver", Service = TestApi.NewKey("S") };
            // The manifest and consignment go in first because the rows below use con.DocNo, which
            // is only filled in once the consignment has been inserted.
            TestApi.Insert(man, con, new Oxcsertr { ServiceType = con.Service, Description = "Express" });
            var product = TestApi.NewKey("P");
            // Seeds the pallet row with ChepOut 2, an item line of quantity 3, its product and a
            // PreScan tracking row; GetList later reports these as palletData, the item and the
            // barcode "BC" plus RefNo.
            TestApi.Insert(new Oxccpale { ConDocNo = con.DocNo, ConDocType = "C", ChepOut = 2 },
                new Oxciteme { DocNo = con.DocNo, RefNo = con.RefNo, ItemCode = product, ItemQty = 3, TrackQty = 3 },
                new Igtliteme { ProductCode = product, CustCode = "CUST", Description = "Boxes" },
                new Jobtracking { Jobid = con.DocNo, Eventtype = "PreScan", Content = "BC" + con.RefNo });
            return (man, con);
        }

        /// <summary>
        /// The consignment from Consignment is at stage 1 with status ACC and gets a PIC task,
        /// while the loose one at stage 3 with status PIC gets a DEL task, so the first call must
        /// create exactly one task of each type.
        /// </summary>
        [Fact]
        public async Task GetList_makes_and_lists_the_carriers_tasks_jobs_and_manifests()
        {
            var (client, user) = await Driver();
            var carrier = NewCarrier();
            var (man, con) = Consignment(carrier);
            // It has no manifest, pallet row or item, which lets the test check how a bare
            // consignment is listed.
            var loose = new Oxcconne { RefNo = TestApi.NewKey("C"), Carrierid = carrier, StageNum = 3, DocStatus = "PIC" };
            TestApi.Insert(loose);
            var request = new { userInfo = new { userId = user.UserId, carrierId = carrier } };

            var first = (await client.PostJson(Base + "GetList", request))["task"];
            // OrderBy on a bool puts false before true, so the PIC pair sorts ahead of the DEL
            // pair whatever order the server returns them in.
            Assert.Equal(new[] { ("PIC", con.DocNo), ("DEL", loose.DocNo) }, first["task"].Select(t => ((string)t["type"], (int)t["jobDocNo"])).OrderBy(t => t.Item1 == "DEL"));
            var task = first["task"].Single(t => (string)t["type"] == "PIC");
            Assert.Equal(man.DocNo, (int)task["manDocNo"]);
            var job = first["job"].Single(j => (string)j["refNo"] == con.RefNo);
            Assert.Equal("Express", (string)job["serviceType"]["desc"]);
            Assert.Equal(2, (int)job["palletData"]["chepOut"]);
            Assert.Equal("BC" + con.RefNo, (string)job["trackingItems"].Single()["barcodeList"].Single());
            // The loose consignment has no Oxccpale row, so its palletData comes back as JSON null
            // rather than being left out.
            Assert.Equal(JTokenType.Null, first["job"].Single(j => (string)j["refNo"] == loose.RefNo)["palletData"].Type);
            var manifest = first["man"].Single(m => (int?)m["docNo"] == man.DocNo);
            Assert.Equal("MEL", (string)manifest["from"]);
            // The manifest links to its tasks by task id, and the PIC task created for its
            // consignment has to be among them.
            Assert.Contains((int)task["id"], manifest["taskIdList"].Select(t => (int)t));

            // The tasks made by the first call are read back, not made again; each job has its own driver notes.
            TestApi.Insert(new Jobtracking { Jobid = con.DocNo, Eventtype = "DriverNotes", Eventtime = "1", Content = "gate code" },
                new Jobtracking { Jobid = loose.DocNo, Eventtype = "DriverNotes", Eventtime = "2", Content = "ring bell" });
            var second = (await client.PostJson(Base + "GetList", request))["task"];
            Assert.Equal("gate code", (string)second["job"].Single(j => (string)j["refNo"] == con.RefNo)["notes"].Single()["content"]);
            // Comparing the sorted id lists from the two calls shows the second call reused the
            // tasks created by the first one instead of adding new ones.
            Assert.Equal(first["task"].Select(t => (int)t["id"]).Order(), second["task"].Select(t => (int)t["id"]).Order());
            // After the repeat call the manifest lists exactly two task ids.
            Assert.Equal(2, second["man"].Single(m => (int?)m["docNo"] == man.DocNo)["taskIdList"].Count());

            // A task that is on no manifest is listed with the rest.
            var unlisted = new Oxcconne { RefNo = TestApi.NewKey("C"), Carrierid = carrier, StageNum = 3, DocStatus = "PIC" };
            TestApi.Insert(unlisted);
            // Inserts the task directly with no ManifestId, so GetList can only find it through
            // the carrier and not through any manifest.
            var own = Task(unlisted, "DEL");
            var third = (await client.PostJson(Base + "GetList", request))["task"];
            Assert.Contains(third["task"], t => (int)t["id"] == own.DocNo);
        }

        /// <summary>
        /// Inserts a task for the consignment that is not complete and takes the consignment's
        /// carrier; by default it is a PIC task at stage 10, which is the stage the manifest tests
        /// treat as offered.
        /// </summary>
        private static Itmtaskc Task(Oxcconne con, string type = "PIC", int stage = 10)
        {
            var task = new Itmtaskc { JobDocNo = con.DocNo, RefNo = con.RefNo, TaskType = type, StageNum = stage, Complete = "N", CarrierId = con.Carrierid };
            TestApi.Insert(task);
            return task;
        }

        /// <summary>Sets the mobile property, adding its row when there is none.</summary>
        private static void Prop(string resource, string value)
        {
            // Looks the row up by ResourceId alone, so a row with any owner or module is
            // overwritten; a new row is created with owner SYSTEM and module mobile.
            using var ctx = new localdbContext();
            var prop = ctx.Igxxpropes.FirstOrDefault(p => p.ResourceId == resource);
            if (prop == null)
                ctx.Igxxpropes.Add(prop = new Igxxprope { OwnerId = "SYSTEM", ModuleId = "mobile", ResourceId = resource });
            prop.PropValue = value;
            ctx.SaveChanges();
        }

        /// <summary>
        /// Task requests carry an array of task DocNos, so one call can act on several tasks; time
        /// is a fixed epoch-millisecond value together with an explicit time zone.
        /// </summary>
        private static object TaskRequest(Igxxusere user, string method, params Itmtaskc[] tasks) =>
            new { reqClass = "Task", reqMethod = method, task = tasks.Select(t => t.DocNo), time = 1_700_000_000_000L, timezone = "Australia/Melbourne", userInfo = new { userId = user.UserId } };

        [Fact]
        public async Task Task_event_receive_accept_and_complete_move_the_task_and_its_consignment()
        {
            var (client, user) = await Driver();
            var (_, con) = Consignment(NewCarrier(), status: "NEW");
            var task = Task(con);

            // The event call is made before acceptance is switched on, and its LastAction value is
            // still there after receive, so the receive call leaves LastAction unchanged.
            await client.PostJson(Base + "Task", TaskRequest(user, "event", task));
            // With acceptTaskRequired set to true, receive stops at stage 35 and waits for an
            // explicit accept, which moves the task to 40.
            Prop("ma.acceptTaskRequired", "true");
            await client.PostJson(Base + "Task", TaskRequest(user, "receive", task));
            using (var ctx = new localdbContext())
            {
                Assert.Equal("event", ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).LastAction);
                Assert.Equal(35, ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).StageNum);
                Assert.Contains(ctx.Jobtrackings, j => j.Jobid == con.DocNo && j.Eventtype == "Event");
                // Receive adds an Oxcjtimes row for the consignment's RefNo that points back to
                // the consignment's DocNo.
                Assert.Equal(con.DocNo, ctx.Oxcjtimes.Single(t => t.RefNo == con.RefNo).MasterDocNo);
            }

            // Accepting moves the NEW consignment to PIC and records an ACC action against it.
            await client.PostJson(Base + "Task", TaskRequest(user, "accept", task));
            using (var ctx = new localdbContext())
            {
                var accepted = ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo);
                Assert.Equal(40, accepted.StageNum);
                Assert.NotNull(accepted.TimeAccepted);
                Assert.Equal("PIC", ctx.Oxcconnes.Single(c => c.DocNo == con.DocNo).DocStatus);
                Assert.Contains(ctx.Oxccactds, a => a.DocNo == con.DocNo && a.ActionCode == "ACC");
            }

            // A second consignment with status ALO is completed in the same call, which shows that
            // complete handles every task in the array; the ALO consignment ends at PIC while the
            // first one ends at DEL.
            var (_, allocated) = Consignment(NewCarrier(), status: "ALO");
            var pickup = Task(allocated);
            await client.PostJson(Base + "Task", TaskRequest(user, "complete", task, pickup));
            using (var ctx = new localdbContext())
            {
                Assert.Equal("PIC", ctx.Oxcconnes.Single(c => c.DocNo == allocated.DocNo).DocStatus);
                var completed = ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo);
                Assert.Equal(60, completed.StageNum);
                Assert.NotNull(completed.TimeCompleted);
                var consignment = ctx.Oxcconnes.Single(c => c.DocNo == con.DocNo);
                Assert.Equal("DEL", consignment.DocStatus);
                Assert.Equal(user.UserId, consignment.UpdateId);
                Assert.NotNull(consignment.UpdateDate);
                Assert.NotNull(ctx.Oxcjtimes.Single(t => t.RefNo == con.RefNo).DateJobPu);
                Assert.Contains(ctx.Jobtrackings, j => j.Jobid == con.DocNo && j.Eventtype == "TaskComplete");
                Assert.Contains(ctx.Itmtaskts, t => t.TaskId == task.DocNo && t.ActionCode == "CompleteTask");
            }
        }

        [Fact]
        public async Task Receive_accepts_at_once_when_acceptance_is_not_required_and_reject_hands_the_consignment_back()
        {
            var (client, user) = await Driver();
            var carrier = NewCarrier();
            var (man, con) = Consignment(carrier, status: "ACC");
            var task = Task(con);
            // Adds a manifest detail line for the consignment so the test can check that reject
            // removes it.
            TestApi.Insert(new Oxcmfstd { DocNo = man.DocNo, LineNo = 1, ConNoteNo = con.DocNo, ConRefNo = con.RefNo });

            // Set to false explicitly because an earlier test may have left it true in the shared
            // property table.
            Prop("ma.acceptTaskRequired", "false");
            await client.PostJson(Base + "Task", TaskRequest(user, "receive", task));
            using (var ctx = new localdbContext())
                Assert.Equal(40, ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).StageNum);

            await client.PostJson(Base + "Task", TaskRequest(user, "reject", task));
            using (var ctx = new localdbContext())
            {
                var rejected = ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo);
                Assert.Equal(30, rejected.StageNum);
                Assert.Equal("reject", rejected.LastAction);
                // A rejected task keeps its row, but its JobDocNo is stored negated, the
                // consignment goes back to ALO with carrier 0, and its manifest detail line is
                // removed.
                Assert.Equal(-con.DocNo, rejected.JobDocNo);
                var consignment = ctx.Oxcconnes.Single(c => c.DocNo == con.DocNo);
                Assert.Equal("ALO", consignment.DocStatus);
                Assert.Equal(0, consignment.Carrierid);
                Assert.Contains(ctx.Oxccactds, a => a.DocNo == con.DocNo && a.ActionCode == "RJT");
                Assert.DoesNotContain(ctx.Oxcmfstds, d => d.ConNoteNo == con.DocNo);
            }
        }

        /// <summary>
        /// Builds a single-task request with a fixed location; Merge copies the extra properties
        /// from fields into the top level of the object, and a null fields argument sends the base
        /// request as it is.
        /// </summary>
        private static object TasksRequest(Igxxusere user, string method, Itmtaskc task, object fields = null)
        {
            var request = JObject.FromObject(new { reqClass = "Task", reqMethod = method, task = task.DocNo, time = 1_700_000_000_000L, timezone = "Australia/Melbourne", userInfo = new { userId = user.UserId }, loc = new { latitude = -37.8, longitude = 144.9 } });
            if (fields != null)
                request.Merge(JObject.FromObject(fields));
            return request;
        }

        [Fact]
        public async Task Pallets_and_services_are_stored_for_the_tasks_consignment()
        {
            var (client, user) = await Driver();
            var carrier = NewCarrier();
            var (_, con) = Consignment(carrier);
            // GetList creates the PIC task for the consignment, and the test then reads that task
            // back from the database rather than inserting one.
            await client.PostJson(Base + "GetList", new { userInfo = new { userId = user.UserId, carrierId = carrier } });
            Itmtaskc task;
            using (var ctx = new localdbContext())
                task = ctx.Itmtaskcs.Single(t => t.JobDocNo == con.DocNo && t.TaskType == "PIC");
            // The extra service is for customer CUST and the consignment's service type, which is
            // what later makes it appear in availServices.
            var service = new Oxcuserr { Code = "TAIL", Description = "Tail lift", CustCode = "CUST", ServiceType = con.Service, Amount = 12m };
            TestApi.Insert(service);

            // chepReturned is stored as ChepRet, and the three epoch-millisecond dates are checked
            // only by their year.
            await client.PostJson(Base + "Tasks", TasksRequest(user, "pallet", task, new { palletData = new { chepOut = 5, chepReturned = 1, chepDate = 1_700_000_000_000L, loscamDate = 1_600_000_000_000L, otherDate = 1_500_000_000_000L } }));
            // The same service is posted twice, first with complete 0 and then with complete 1;
            // both updates land on one Itgreqservice row, which keeps the first comment as
            // AddUserComment and the second as CompleteUserComment.
            await client.PostJson(Base + "ServiceTask", new { reqMethod = "service", task = task.DocNo, time = 1_700_000_000_000L, services = new[] { new { serviceId = service.DocNo, comment = "asked", complete = 0 } }, userInfo = new { userId = user.UserId } });
            await client.PostJson(Base + "ServiceTask", new { reqMethod = "service", task = task.DocNo, time = 1_700_000_000_000L, services = new[] { new { serviceId = service.DocNo, comment = "done", complete = 1 } }, userInfo = new { userId = user.UserId } });

            using (var ctx = new localdbContext())
            {
                var pallet = ctx.Oxccpales.Single(p => p.ConDocNo == con.DocNo);
                Assert.Equal(5, pallet.ChepOut);
                Assert.Equal(1, pallet.ChepRet);
                Assert.Equal((2023, 2020, 2017), (pallet.ChepDate.Value.Year, pallet.LoscamDate.Value.Year, pallet.OtherDate.Value.Year));
                var requested = ctx.Itgreqservices.Single(r => r.ConDocNo == con.DocNo);
                Assert.Equal(service.DocNo, requested.UdrId);
                Assert.Equal("asked", requested.AddUserComment);
                Assert.Equal("done", requested.CompleteUserComment);
                Assert.Equal(user.UserId, requested.CompleteUser);
                Assert.Equal("service", ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).LastAction);
            }

            // Reading the list again shows the stored pallet count and the requested service, with
            // code, comment and complete comment, on the job.
            var job = (await client.PostJson(Base + "GetList", new { userInfo = new { userId = user.UserId, carrierId = carrier } }))["task"]["job"].Single();
            Assert.Equal(5, (int)job["palletData"]["chepOut"]);
            Assert.Equal(service.DocNo, (int)job["availServices"].Single()["serviceId"]);
            var asked = job["reqServices"].Single();
            Assert.Equal(("TAIL", "asked", "done"), ((string)asked["code"], (string)asked["comment"], (string)asked["completeComment"]));
        }

        [Fact]
        public async Task Item_tracking_records_the_load_and_a_reject_reason_rejects_the_task()
        {
            var (client, user) = await Driver();
            var (_, con) = Consignment(NewCarrier(), status: "ACC");
            var task = Task(con);
            int lineId;
            using (var ctx = new localdbContext())
                lineId = ctx.Oxcitemes.Single(i => i.DocNo == con.DocNo).LineId;
            Prop("ma.itemTrackingStatusNormal", "NORMAL");
            // This reason code is what turns a later itemTracking call into a rejection.
            Prop("itemTrackingRejectByDelayReason", "DAMAGED");

            // With reason NORMAL and quantity 2 of the line's 3, the leg row records LodQty 2 and
            // NonLodQty 1, that is 3 minus 2, under the driver's user id.
            await client.PostJson(Base + "Tasks", TasksRequest(user, "itemTracking", task, new { actionType = "balinka", reasonCode = "NORMAL", reasonText = "all good", items = new[] { new { itemId = lineId, quantity = 2 } } }));
            using (var ctx = new localdbContext())
            {
                var leg = ctx.Oxcitemds.Single(d => d.DocNo == con.DocNo);
                Assert.Equal(2, leg.LodQty);
                Assert.Equal(1, leg.NonLodQty);
                Assert.Equal(user.UserId, leg.LodUser);
                Assert.Contains(ctx.Jobtrackings, j => j.Jobid == con.DocNo && j.Eventtype == "TaskBarcode");
                Assert.Equal("itemTracking", ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).LastAction);
            }

            // Reason DAMAGED matches the reject property, so the count sets LodQty to 1, sends the
            // task back to stage 30 and returns the consignment to ALO.
            await client.PostJson(Base + "Tasks", TasksRequest(user, "itemTracking", task, new { actionType = "count", reasonCode = "DAMAGED", items = new[] { new { itemId = lineId, quantity = 1 } } }));
            using (var ctx = new localdbContext())
            {
                Assert.Equal(1, ctx.Oxcitemds.Single(d => d.DocNo == con.DocNo).LodQty);
                Assert.Equal(30, ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).StageNum);
                Assert.Equal("ALO", ctx.Oxcconnes.Single(c => c.DocNo == con.DocNo).DocStatus);
            }
        }

        [Fact]
        public async Task Delay_signature_and_photo_are_tracked_on_the_task()
        {
            var (client, user) = await Driver();
            var (_, con) = Consignment(NewCarrier());
            var task = Task(con, "DEL", 40);
            // The FUTILE delay reason is a fixed key in a shared table, so it is inserted only
            // when it is missing.
            using (var ctx = new localdbContext())
                if (!ctx.Oxcdelays.Any(d => d.DelayReasonCode == "FUTILE"))
                    TestApi.Insert(new Oxcdelay { DelayReasonCode = "FUTILE", DelayDesc = "Futile", HideFromCust = "N" });

            // An unknown delay reason leaves the task as it is.
            await client.PostJson(Base + "Tasks", TasksRequest(user, "delay", task, new { reasonCode = TestApi.NewKey("R"), reasonText = "?" }));
            using (var ctx = new localdbContext())
                Assert.Null(ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).LastAction);

            // A known delay reason marks the consignment futile with the text "true" and records
            // both a FUTILE action and a TaskDelay tracking row that carry the reason text.
            await client.PostJson(Base + "Tasks", TasksRequest(user, "delay", task, new { reasonCode = "FUTILE", reasonText = "closed" }));
            using (var ctx = new localdbContext())
            {
                Assert.Equal("true", ctx.Oxcconnes.Single(c => c.DocNo == con.DocNo).Futile);
                Assert.Contains(ctx.Oxccactds, a => a.DocNo == con.DocNo && a.ActionCode == "FUTILE" && a.Description == "closed");
                Assert.Contains(ctx.Jobtrackings, j => j.Jobid == con.DocNo && j.Eventtype == "TaskDelay" && j.Content == "closed");
                Assert.Equal("delay", ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).LastAction);
            }

            // The signature records a TaskSign row, a POP action naming the signer and the
            // delivery time in Oxcjtimes.
            await client.PostJson(Base + "Tasks", TasksRequest(user, "signature", task, new { signer = "Sam", signature = "SIGDATA", quantity = 3 }));
            using (var ctx = new localdbContext())
            {
                Assert.Contains(ctx.Jobtrackings, j => j.Jobid == con.DocNo && j.Eventtype == "TaskSign" && j.Signer == "Sam" && j.Comment == "Delivery Signature");
                Assert.Contains(ctx.Oxccactds, a => a.DocNo == con.DocNo && a.ActionCode == "POP" && a.Description == "Delivery signature of Sam");
                Assert.NotNull(ctx.Oxcjtimes.Single(t => t.RefNo == con.RefNo).DateJobDel);
                Assert.Equal("signature", ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).LastAction);
            }

            await client.PostJson(Base + "Tasks", TasksRequest(user, "photo", task, new { signature = "SIGDATA", photo = "PHOTODATA", photoType = "image/jpeg", info = "door" }));
            using (var ctx = new localdbContext())
            {
                var photo = ctx.Jobtrackings.Single(j => j.Jobid == con.DocNo && j.Eventtype == "TaskPhoto");
                Assert.Equal("door", photo.Comment);
                // The TaskPhoto row's Content holds the Itgf file id as text, and parsing it leads
                // to the stored file.
                var file = ctx.Itgfs.Single(f => f.FileId == int.Parse(photo.Content));
                Assert.Equal("image/jpeg", file.MimeType);
                // The stored bytes are the ASCII bytes of the text sent, so the 9-character
                // PHOTODATA gives a FileSize of 9.
                Assert.Equal("PHOTODATA", System.Text.Encoding.ASCII.GetString(file.Data));
                Assert.Equal(9, file.FileSize);
                Assert.Equal("photo", ctx.Itmtaskcs.Single(t => t.DocNo == task.DocNo).LastAction);
            }
        }

        /// <summary>
        /// Manifest requests carry an array of manifest DocNos, so one call can act on several
        /// manifests, as the two-manifest reject test does.
        /// </summary>
        private static object ManifestRequest(Igxxusere user, string method, params Oxcmfste[] man) =>
            new { reqClass = "Manifest", reqMethod = method, man = man.Select(m => m.DocNo), time = 1_700_000_000_000L, timezone = "Australia/Melbourne", userInfo = new { userId = user.UserId } };

        [Fact]
        public async Task Manifests_are_accepted_picked_up_delivered_and_rejected()
        {
            var (client, user) = await Driver();
            // The manifest stage properties are JSON arrays of status codes.
            Prop("manifestAccept", "[\"ACC\"]");
            Prop("manifestUnLoading", "[\"UNL\"]");
            Prop("manifestLoading", "[\"LOD\"]");
            var carrier = NewCarrier();
            var (man, con) = Consignment(carrier);
            var offered = Task(con, "PIC", 10);
            offered.ManifestId = man.DocNo;
            // Update attaches the detached task and marks every column as modified, which writes
            // the new ManifestId.
            using (var ctx = new localdbContext()) { ctx.Update(offered); ctx.SaveChanges(); }

            // Accepting the manifest moves its offered stage-10 task to 40, changes the
            // consignment status to Accepted and logs ManStage tracking and task rows.
            await client.PostJson(Base + "Manifest", ManifestRequest(user, "accept", man));
            using (var ctx = new localdbContext())
            {
                var task = ctx.Itmtaskcs.Single(t => t.DocNo == offered.DocNo);
                Assert.Equal(("PIC", "N", 40), (task.TaskType, task.Complete, task.StageNum));
                Assert.NotNull(task.TimeAccepted);
                Assert.Equal("Accepted", ctx.Oxcconnes.Single(c => c.DocNo == con.DocNo).DocStatus);
                Assert.Contains(ctx.Jobtrackings, j => j.Jobid == con.DocNo && j.Eventtype == "ManStage" && j.Comment == $"Accepted manifest {man.ManNo}  to ");
                Assert.Contains(ctx.Itmtaskts, t => t.TaskId == offered.DocNo && t.ActionCode == "ManStagetask");
            }

            // The same task is picked up and then delivered, and no second task is made.
            await client.PostJson(Base + "Manifest", ManifestRequest(user, "picked", man));
            using (var ctx = new localdbContext())
            {
                // Single by RefNo fails if picked or delivered created a second task for the
                // consignment.
                var task = ctx.Itmtaskcs.Single(t => t.RefNo == con.RefNo);
                Assert.Equal(("PIC", "Y", 60), (task.TaskType, task.Complete, task.StageNum));
                Assert.Equal("Picked Up", ctx.Oxcconnes.Single(c => c.DocNo == con.DocNo).DocStatus);
            }
            await client.PostJson(Base + "Manifest", ManifestRequest(user, "delivered", man));
            using (var ctx = new localdbContext())
            {
                var task = ctx.Itmtaskcs.Single(t => t.RefNo == con.RefNo);
                // Delivering turns that same task row from PIC into DEL while it stays complete at
                // stage 60.
                Assert.Equal(("DEL", "Y", 60), (task.TaskType, task.Complete, task.StageNum));
                Assert.NotNull(task.TimeCompleted);
                Assert.Equal("Delivered", ctx.Oxcconnes.Single(c => c.DocNo == con.DocNo).DocStatus);
            }

            // A rejected manifest gives up its consignment and the offered task.
            var (other, otherCon) = Consignment(carrier);
            var rejected = Task(otherCon, "PIC", 10);
            using (var ctx = new localdbContext()) { rejected.ManifestId = other.DocNo; ctx.Update(rejected); ctx.SaveChanges(); }
            await client.PostJson(Base + "Manifest", ManifestRequest(user, "reject", other));
            using (var ctx = new localdbContext())
            {
                // The rejected consignment's ManNo is cleared and its offered task drops back to
                // stage 30.
                Assert.Null(ctx.Oxcconnes.Single(c => c.DocNo == otherCon.DocNo).ManNo);
                Assert.Equal(30, ctx.Itmtaskcs.Single(t => t.DocNo == rejected.DocNo).StageNum);
            }
        }

        /// <summary>A manifest, one of its consignments and that consignment's offered pickup task on the manifest.</summary>
        private static (Oxcmfste man, Oxcconne con, Itmtaskc task) OfferedManifest(int carrier)
        {
            var (man, con) = Consignment(carrier);
            // Unlike Task, this sets ManifestId on the insert itself, so no separate update is
            // needed.
            var task = new Itmtaskc { JobDocNo = con.DocNo, RefNo = con.RefNo, TaskType = "PIC", StageNum = 10, Complete = "N", CarrierId = carrier, ManifestId = man.DocNo };
            TestApi.Insert(task);
            return (man, con, task);
        }

        [Fact]
        public async Task Rejecting_two_manifests_rejects_both()
        {
            var (client, user) = await Driver();
            var carrier = NewCarrier();
            var (first, firstCon, firstTask) = OfferedManifest(carrier);
            var (second, secondCon, secondTask) = OfferedManifest(carrier);

            // Both manifest DocNos go in one request, and each consignment and task is checked
            // afterwards.
            await client.PostJson(Base + "Manifest", ManifestRequest(user, "reject", first, second));
            using var ctx = new localdbContext();
            Assert.All(ctx.Oxcconnes.Where(c => c.DocNo == firstCon.DocNo || c.DocNo == secondCon.DocNo).ToList(), c => Assert.Null(c.ManNo));
            Assert.Equal(new int?[] { 30, 30 }, ctx.Itmtaskcs.Where(t => t.DocNo == firstTask.DocNo || t.DocNo == secondTask.DocNo).Select(t => t.StageNum));
        }

        [Fact]
        public async Task BatchSOG_tracks_each_scan_with_its_photos_and_marks_the_consignment_delivered()
        {
            var (client, user) = await Driver();
            // This property sets the status written into the ConStage tracking row.
            Prop("ma.sogConsignmentStage", "DEL");
            // The consignment starts at stage 4, and the batch call moves it on to 5.
            var (_, con) = Consignment(NewCarrier(), stage: 4);

            // Each scan is a pair of RefNo and quantity given as a string, and the photo list is
            // tracked after the stage change.
            await client.PostJson(Base + "BatchSOG", new
            {
                reqMethod = "batchSOG", scans = new[] { new[] { con.RefNo, "2" } }, quantity = 2, signature = "SIG", signer = "Sam", time = 1_700_000_000_000L, timezone = "Australia/Melbourne",
                photoList = new[] { new { message = "left at door", image = "IMG", imageType = "jpg" } },
                userInfo = new { userId = user.UserId }, loc = new { latitude = -37.8, longitude = 144.9 }
            });

            using var ctx = new localdbContext();
            Assert.Equal(5, ctx.Oxcconnes.Single(c => c.DocNo == con.DocNo).StageNum);
            // The PreScan row seeded by Consignment is filtered out, and ordering by Id gives the
            // order in which the rows were written.
            var rows = ctx.Jobtrackings.Where(j => j.Jobid == con.DocNo && j.Eventtype != "PreScan").OrderBy(j => j.Id).ToList();
            Assert.Equal(new[] { "ScanIn", "ConStage", "SOGPhoto" }, rows.Select(r => r.Eventtype));
            Assert.Equal((2m, con.RefNo, user.UserId), (rows[0].Value1.Value, rows[0].Content, rows[0].User));
            Assert.Equal((5m, "DEL"), (rows[1].Value1.Value, rows[1].Comment));
            // The SOGPhoto row's Value1 holds the Id of the ConStage row just before it, which
            // links the photo to that stage change.
            Assert.Equal(("left at door", (decimal)rows[1].Id), (rows[2].Content, rows[2].Value1.Value));
        }

        [Fact]
        public async Task DepotScan_tracks_scans_in_or_out()
        {
            var (client, user) = await Driver();
            var (_, con) = Consignment(NewCarrier());
            var unknown = TestApi.NewKey("C");
            // Each scan sends a known RefNo with quantity 3 and an unknown key with quantity 1;
            // loadType "true" tracks the scans in and "false" tracks them out.
            object Scan(string loadType) => new { reqMethod = "depotScan", loadType, depot = "MEL", scans = new[] { new[] { con.RefNo, "3" }, new[] { unknown, "1" } }, time = 1_700_000_000_000L, userInfo = new { userId = user.UserId }, loc = new { latitude = -37.8, longitude = 144.9 } };

            await client.PostJson(Base + "DepotScan", Scan("true"));
            await client.PostJson(Base + "DepotScan", Scan("false"));

            using var ctx = new localdbContext();
            // The PreScan row's Content is "BC" plus RefNo, so matching on the bare RefNo picks up
            // only the depot scan rows.
            var rows = ctx.Jobtrackings.Where(j => j.Content == con.RefNo || j.Content == unknown).OrderBy(j => j.Id).ToList();
            Assert.Equal(new[] { "ScanIn", "ScanIn", "ScanOut", "ScanOut" }, rows.Select(r => r.Eventtype));
            // The unknown key is still tracked, but its Jobid is null because no consignment
            // matches it.
            Assert.Equal(new int?[] { con.DocNo, null, con.DocNo, null }, rows.Select(r => r.Jobid));
            Assert.Equal(3m, rows[0].Value1);
        }

        [Fact]
        public async Task Each_route_refuses_a_reqMethod_it_does_not_know()
        {
            var (client, _) = await Driver();
            foreach (var route in new[] { "Task", "Tasks", "ServiceTask", "Manifest", "BatchSOG", "DepotScan" })
            {
                // Posts raw JSON with PostAsync and not through PostJson, so the test can read the
                // status code itself.
                var response = await client.PostAsync(Base + route, new StringContent("{\"reqMethod\":\"unknown\"}", System.Text.Encoding.UTF8, "application/json"));
                Assert.Equal(System.Net.HttpStatusCode.BadRequest, response.StatusCode);
            }
        }

        [Fact]
        public async Task LoginTest_answers_with_the_login_request_it_builds()
        {
            var (client, _) = await Driver();

            var login = await client.PostJson(Base + "LoginTest", new { username = "someone" });
            // The username that comes back differs from the one posted, so the response is the
            // login request the endpoint builds, not an echo of the posted body.
            Assert.Equal(("Admin", "login", "user@mail.example"), ((string)login["reqClass"], (string)login["reqMethod"], (string)login["username"]));
            Assert.Equal(("Android", 30), ((string)login["device"]["pdaOS"], (int)login["device"]["pdaSDK"]));
        }

        [Fact]
        public async Task Assign_stores_the_fix_for_the_drivers_scheduled_vehicle()
        {
            var (client, user) = await Driver();
            var driver = TestApi.NewKey("DRV");
            var fleet = TestApi.NewKey("F");
            // The driver code leads through the schedule row to the fleet number, and through that
            // to the vehicle.
            TestApi.Insert(new Oxvdrivr { DriverCode = driver }, new Oxvshede { DriverCode = driver, FleetNo = fleet }, new Oxvveche { FleetNo = fleet });
            var fix = new { battery = 80, gprmc = "$GPRMC,1", latitude = -37.81m, longitude = 144.96m, userInfo = new { userId = user.UserId, driver } };

            var first = await client.PostJson(Base + "assign", fix);
            Assert.True((bool)first["result"]);
            Assert.Equal(0, (int)first["resultCode"]);
            // A second report for the same vehicle adds another tracking row.
            await client.PostJson(Base + "assign", new { battery = 70, gprmc = "$GPRMC,2", latitude = -37.5m, longitude = 145m, userInfo = new { userId = user.UserId, driver } });

            using var ctx = new localdbContext();
            var tracks = ctx.Vehicletrackings.Where(t => t.Fleetno == fleet).OrderBy(t => t.Id).ToList();
            // Each report adds a tracking row whose Content is the battery level as text, and the
            // single status row for the fleet points at the latest one with its latitude and GPRMC
            // text.
            Assert.Equal(new[] { "80", "70" }, tracks.Select(t => t.Content));
            var status = ctx.Vehiclestatuses.Single(s => s.Fleetno == fleet);
            Assert.Equal(tracks[1].Id, status.Gpsid);
            Assert.Equal(-37.5m, status.Latitude);
            Assert.Equal("$GPRMC,2", status.Comment);

            // An unknown driver gets 0.
            Assert.Equal(0, (int)await client.PostJson(Base + "assign", new { userInfo = new { userId = user.UserId, driver = TestApi.NewKey("DRV") } }));
        }
    }
}
