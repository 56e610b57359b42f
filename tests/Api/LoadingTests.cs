/*
 * Integration tests for the manifest loading routes, signed in as a driver. A helper inserts a
 * route first and then an open manifest dated today that points at it; another reads a manifest's
 * route code back from the database. Tests post scans, summaries and equipment counts and read
 * them back through both the Loading and Vehicle routes, so each test's calls must keep their
 * order. Fresh keys from TestApi.NewKey keep rows from different tests and runs apart.
 */
using EntityModel.Models;
using Newtonsoft.Json.Linq;
using NodaTime;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>Loading a manifest at a depot with the driver app: the manifest, its articles, its equipment.</summary>
    public class LoadingTests
    {
        /// <summary>A driver (ROLE_MOBILE_USER) signs in through DriverLogin; returns a client with the token it gets.</summary>
        internal static async Task<HttpClient> DriverClient() => (await TestApi.SignIn("V22/Api/Login/DriverLogin", "ROLE_MOBILE_USER")).client;

        /// <summary>A route and today's open manifest on it, from one depot to another.</summary>
        internal static Oxcmfste Manifest(string depot, string toDepot, int? loadingStatus = null, string driver = null)
        {
            // The route goes in first; its DocNo, read after the insert, is what the manifest
            // refers to.
            var route = new Oxcroute { RouteCode = TestApi.NewKey("R") };
            TestApi.Insert(route);
            var manifest = new Oxcmfste
            {
                ManNo = TestApi.NewKey("M"), ManDate = LocalDate.FromDateTime(DateTime.Now), Complete = "N",
                FromDepot = depot, ToDepot = toDepot, RouteDocNo = route.DocNo, LoadingStatus = loadingStatus, Driver = driver,
            };
            TestApi.Insert(manifest);
            return manifest;
        }

        [Fact]
        public async Task A_manifest_is_listed_for_its_route_and_depot_and_its_loading_status_moves()
        {
            var client = await DriverClient();
            var depot = TestApi.NewKey("D");
            var manifest = Manifest(depot, "SYD");
            // A completed manifest on the same route and depot, with no destination depot; the
            // listing below must leave it out.
            TestApi.Insert(new Oxcmfste { ManNo = TestApi.NewKey("M"), ManDate = LocalDate.FromDateTime(DateTime.Now), Complete = "Y", FromDepot = depot, RouteDocNo = manifest.RouteDocNo });

            // The listing is keyed by route code and depot, so the code is read back from the
            // database.
            var listed = await client.GetJson($"V22/Api/Loading/manifest/{RouteCode(manifest)}/{depot}");
            Assert.Equal(manifest.ManNo, (string)Assert.Single(listed)["manNo"]);
            Assert.Empty(await client.GetJson($"V22/Api/Loading/manifest/{RouteCode(manifest)}/OTHER"));

            // Setting loading status 1 is what puts the manifest into the depot's current
            // activities below.
            await client.PutJson("V22/Api/Vehicle/Status", new { manNo = manifest.ManNo, loadingStatus = 1 });
            Assert.Equal(1, (int)(await client.GetJson($"V22/Api/Loading/IsManifestLoadingSubmitted/{manifest.ManNo}"))["loadingStatus"]);
            Assert.Equal(manifest.ManNo, (string)Assert.Single(await client.GetJson($"V22/Api/Vehicle/GetCurrentActivities/{depot}"))["manNo"]);

            // A "Loading Started" summary of doc type M is what GetLoadingStart reads, returning
            // today's date as a string.
            await client.PostJson("V22/Api/Vehicle/Summary", new { docNo = manifest.DocNo, docType = "M", refNo = manifest.ManNo, description = "Loading Started" });
            var start = await client.GetJson($"V22/Api/Loading/GetLoadingStart/{manifest.DocNo}");
            Assert.Equal(LocalDate.FromDateTime(DateTime.Now).ToString(), (string)start["actDateStr"]);
            Assert.False(string.IsNullOrEmpty((string)start["actTimeStr"]));

            // The literal "now" is accepted as the activity time and comes back as a non-empty
            // time string.
            await client.PostJson("V22/Api/Loading/AddManifestSummary", new { manNo = manifest.ManNo, status = "Loaded", activityTimeStr = "now" });
            var summary = await client.GetJson($"V22/Api/Loading/GetLoadingDetails/{manifest.ManNo}");
            Assert.Equal("Loaded", (string)summary["status"]);
            Assert.False(string.IsNullOrEmpty((string)summary["activityTimeStr"]));

            // Status 2 takes the manifest out of the depot's current activities.
            await client.PutJson("V22/Api/Vehicle/Status", new { manNo = manifest.ManNo, loadingStatus = 2 });
            Assert.Empty(await client.GetJson($"V22/Api/Vehicle/GetCurrentActivities/{depot}"));
        }

        internal static string RouteCode(Oxcmfste manifest)
        {
            // A fresh context for each call, disposed when the method returns.
            using var ctx = new localdbContext();
            // Single throws unless exactly one route has the manifest's route doc number.
            return ctx.Oxcroutes.Single(r => r.DocNo == manifest.RouteDocNo).RouteCode;
        }

        [Fact]
        public async Task Articles_scanned_on_and_off_a_manifest_show_in_its_loaded_list()
        {
            var client = await DriverClient();
            // Loading status 1 is passed to the helper; the loading routes below run against this
            // manifest.
            var manifest = Manifest("MEL", "SYD", 1);
            var scan1 = TestApi.NewKey("A");
            var scan2 = TestApi.NewKey("A");

            foreach (var scan in new[] { scan1, scan2 })
                await client.PostJson("V22/Api/Loading/AddArticlesLoaded", new { manDocNo = manifest.DocNo, manRefNo = manifest.ManNo, scanId = scan, activityType = "LOADED", userId = "DRV", activityTimeStr = "now" });
            var loaded = await client.GetJson($"V22/Api/Loading/GetLoadedList/{manifest.DocNo}");
            // OrderBy puts false before true, so scan1 comes first whatever order the route
            // returns: scan2, scan1 becomes scan1, scan2.
            Assert.Equal(new[] { scan1, scan2 }, loaded.Select(a => (string)a["scanId"]).OrderBy(s => s == scan2));
            Assert.NotNull(loaded[0]["activityTime"]);
            // The vehicle route finds a loaded article by its scan id alone.
            Assert.Equal(scan1, (string)(await client.GetJson($"V22/Api/Vehicle/GetAllArticles/{scan1}"))["scanId"]);

            // Removal is keyed by scan id only, and leaves scan2 on the loaded list.
            await client.PostJson("V22/Api/Loading/RemoveArticlesLoaded", new { scanId = scan1 });
            Assert.Equal(scan2, (string)Assert.Single(await client.GetJson($"V22/Api/Loading/GetLoadedList/{manifest.DocNo}"))["scanId"]);

            // The same scan id posted as UNLOADED shows in the unloading list as a separate row.
            await client.PostJson("V22/Api/Loading/AddArticlesLoaded", new { manDocNo = manifest.DocNo, scanId = scan2, activityType = "UNLOADED" });
            Assert.Single(await client.GetJson($"V22/Api/Unloading/GetUnLoadedList/{manifest.DocNo}"));
            // Removing the unloaded row leaves scan2's loaded row, as the last assert checks.
            await client.PostJson("V22/Api/Loading/RemoveArticlesUnloaded", new { scanId = scan2 });
            Assert.Empty(await client.GetJson($"V22/Api/Unloading/GetUnLoadedList/{manifest.DocNo}"));
            Assert.Single(await client.GetJson($"V22/Api/Loading/GetLoadedList/{manifest.DocNo}"));
        }

        [Fact]
        public async Task Equipment_loaded_on_a_manifest_is_counted_up_and_down()
        {
            var client = await DriverClient();
            var manifest = Manifest("MEL", "SYD", 1);
            var fleet = TestApi.NewKey("F");

            // Starts at one; two updates raise it to 3 and the decrease brings it back to 2.
            await client.PostJson("V22/Api/Loading/AddEquipmentsLoaded", new { fleetNo = fleet, manDocNo = manifest.DocNo, equipmentCode = "PALLET", quantityLoaded = 1, loadingDepotCode = "MEL", loadedByUser = "DRV", dateTimeLoadedStr = "now" });
            await client.PutJson("V22/Api/Loading/UpdateEquipmentsLoaded", new { fleetNo = fleet, manDocNo = manifest.DocNo, equipmentCode = "PALLET" });
            await client.PutJson("V22/Api/Loading/UpdateEquipmentsLoaded", new { fleetNo = fleet, manDocNo = manifest.DocNo, equipmentCode = "PALLET" });
            await client.PutJson("V22/Api/Loading/DecreaseEquipmentsLoaded", new { fleetNo = fleet, manDocNo = manifest.DocNo, equipmentCode = "PALLET" });
            // another fleet number is not this row
            await client.PutJson("V22/Api/Loading/UpdateEquipmentsLoaded", new { fleetNo = "OTHER", manDocNo = manifest.DocNo, equipmentCode = "PALLET" });

            // Single also proves the update for another fleet number created no row.
            var row = Assert.Single(await client.GetJson($"V22/Api/Loading/loadedEquipments/{manifest.DocNo}"));
            Assert.Equal(2, (int)row["quantityLoaded"]);
            Assert.Equal("DRV", (string)row["loadedByUser"]);
            Assert.NotNull(row["dateTimeLoaded"]);
            // The manifest's equipment route reports the same count of 2.
            Assert.Equal(2, (int)Assert.Single(await client.GetJson($"V22/Api/Loading/GetManifestLoadedEquipments/{manifest.DocNo}"))["quantityLoaded"]);
        }

        [Fact]
        public async Task A_depot_entry_of_equipment_is_listed_for_the_depot()
        {
            var client = await DriverClient();
            var depot = TestApi.NewKey("D");

            // The entry stores the posted current quantity of 4, not the assigned 10, and it is
            // read back through the vehicle route's equipment list.
            await client.PostJson("V22/Api/Loading/AddEntry", new { barcode = "B1", depotCode = depot, equipmentCode = 7, assignedQuantity = 10, currentQuantity = 4 });

            var row = Assert.Single(await client.GetJson($"V22/Api/Vehicle/equipments/{depot}"));
            Assert.Equal(7, (int)row["equipmentCode"]);
            Assert.Equal(4, (int)row["currentQuantity"]);
        }

        [Fact]
        public async Task An_article_scanned_without_a_manifest_can_be_taken_off_again()
        {
            var client = await DriverClient();
            var barcode = TestApi.NewKey("S");

            // A tracking row with no job id; the barcode is its content, and the "now" strings
            // fill both timestamps.
            await client.PostJson("V22/Api/Vehicle/AddJobtracking", new { content = barcode, eventtype = "ScanCode", itemid = 5, eventdateStr = "now", servertimeStr = "now" });
            var found = await client.GetJson($"V22/Api/Vehicle/consignmentArticles/{barcode}");
            Assert.Equal(5, (int)found["itemid"]);
            Assert.NotNull(found["eventdate"]);
            Assert.NotEqual(JTokenType.Null, found["servertime"].Type);
            // GetArticleId returns the id of that same row.
            Assert.Equal((int)found["id"], (int)(await client.GetJson($"V22/Api/Vehicle/GetArticleId/{barcode}"))["id"]);

            // Removal is keyed by content, after which the barcode lookup returns null.
            await client.PostJson("V22/Api/Loading/RemoveArticlesLoadedJobTracking", new { content = barcode });
            Assert.Equal(JTokenType.Null, (await client.GetJson($"V22/Api/Vehicle/consignmentArticles/{barcode}")).Type);
        }
    }
}
