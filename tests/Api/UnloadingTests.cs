/*
 * Covers the depot side of unloading: listing the manifests due at a depot, recording when
 * unloading starts and ends, scanning articles off and unloading equipment. Each test signs in a
 * new store-person user and builds its own manifests and rows, so other runs' data cannot break
 * the single-row assertions. The first test depends on call order: unloading status 1 puts the
 * manifest among current activities, and status 2 takes it out of the unloading list.
 */
using EntityModel.Models;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>Unloading a manifest at its destination depot with the depot app (ROLE_STOREPERSON).</summary>
    public class UnloadingTests
    {
        /// <summary>
        /// Signs in a fresh ROLE_STOREPERSON user through DepotLogin; the returned client sends the
        /// issued token as its AuthToken header.
        /// </summary>
        private static async Task<HttpClient> DepotClient() => (await TestApi.SignIn("V22/Api/Login/DepotLogin", "ROLE_STOREPERSON")).client;

        [Fact]
        public async Task A_loaded_manifest_is_listed_for_unloading_until_it_is_unloaded()
        {
            var client = await DepotClient();
            // A new depot key keeps the route-and-depot listings free of other tests' manifests,
            // which is what lets Assert.Single and Assert.Empty hold.
            var depot = TestApi.NewKey("D");
            var manifest = LoadingTests.Manifest("MEL", depot, 2);
            // Differs from manifest only in its last argument, and its route lists nothing, so
            // that value decides whether a manifest is listed.
            var notLoaded = LoadingTests.Manifest("MEL", depot, 1);
            var route = LoadingTests.RouteCode(manifest);

            Assert.Equal(manifest.ManNo, (string)Assert.Single(await client.GetJson($"V22/Api/Unloading/manifestUnloading/{route}/{depot}"))["manNo"]);
            Assert.Empty(await client.GetJson($"V22/Api/Unloading/manifestUnloading/{LoadingTests.RouteCode(notLoaded)}/{depot}"));
            Assert.Single(await client.GetJson($"V22/Api/Unloading/CheckManValid/{manifest.ManNo}/{depot}"));
            // Checked against MEL, its first argument, the same manifest yields nothing, so
            // validity follows the depot given second.
            Assert.Empty(await client.GetJson($"V22/Api/Unloading/CheckManValid/{manifest.ManNo}/MEL"));

            await client.PutJson("V22/Api/Vehicle/Status", new { manNo = manifest.ManNo, unloadingStatus = 1 });
            Assert.Equal(manifest.ManNo, (string)Assert.Single(await client.GetJson($"V22/Api/Vehicle/GetCurrentActivities/{depot}"))["manNo"]);
            await client.PostJson("V22/Api/Vehicle/Summary", new { docNo = manifest.DocNo, docType = "M", refNo = manifest.ManNo, description = "Unloading Started" });
            // GetUnloadingStart finds the summary row by the manifest's DocNo, though the row was
            // posted with ManNo as its refNo.
            Assert.Equal("Unloading Started", (string)(await client.GetJson($"V22/Api/Unloading/GetUnloadingStart/{manifest.DocNo}"))["description"]);

            await client.PostJson("V22/Api/Loading/AddManifestSummary", new { manNo = manifest.ManNo, status = "Unloaded", activityTimeStr = "now" });
            Assert.False(string.IsNullOrEmpty((string)(await client.GetJson($"V22/Api/Unloading/GetUnloadingDetails/{manifest.ManNo}"))["activityTimeStr"]));
            await client.PutJson("V22/Api/Vehicle/Status", new { manNo = manifest.ManNo, unloadingStatus = 2 });
            // Once unloadingStatus is 2, the manifest drops out of the listing it appeared in
            // above.
            Assert.Empty(await client.GetJson($"V22/Api/Unloading/manifestUnloading/{route}/{depot}"));
        }

        [Fact]
        public async Task The_unloading_view_lists_the_loaded_articles_of_each_consignment_and_which_are_off()
        {
            var client = await DepotClient();
            var manifest = LoadingTests.Manifest("MEL", "SYD", 2);
            var con = new Oxcconne { RefNo = TestApi.NewKey("C"), SendName = "Sender", RecName = "Receiver", DestinCode = "SYD1" };
            TestApi.Insert(con);
            // con.DocNo is read only after Insert has saved the consignment, and it links the
            // consignment to the manifest in this row.
            TestApi.Insert(new Oxcmfstd { DocNo = manifest.DocNo, LineNo = 1, ConNoteNo = con.DocNo, ConRefNo = con.RefNo });
            var on = TestApi.NewKey("A");
            var off = TestApi.NewKey("A");
            // Both articles start as LOADED on different bays; only off is then posted as
            // UNLOADED, through the loading route.
            TestApi.Insert(
                new ArticleTracking { ManDocNo = manifest.DocNo, ConRefNo = con.RefNo, ScanId = on, ActivityType = "LOADED", BayCode = "B1" },
                new ArticleTracking { ManDocNo = manifest.DocNo, ConRefNo = con.RefNo, ScanId = off, ActivityType = "LOADED", BayCode = "B2" });
            await client.PostJson("V22/Api/Loading/AddArticlesLoaded", new { manDocNo = manifest.DocNo, conRefNo = con.RefNo, scanId = off, activityType = "UNLOADED", userId = "STORE", trailerNo = "T9" });

            var job = await client.GetJson($"V22/Api/Unloading/unloadarticle/{manifest.ManNo}/{manifest.DocNo}");
            Assert.Equal(2, (int)job["jobType"]);
            var consignment = Assert.Single(job["consignments"]);
            Assert.Equal(con.RefNo, (string)consignment["refNumber"]);
            // Keying the articles by scanId lets each assertion find its article in whatever order
            // the view returns them.
            var articles = consignment["articles"].ToDictionary(a => (string)a["scanId"]);
            Assert.False((bool)articles[on]["isScanned"]);
            Assert.True((bool)articles[off]["isScanned"]);
            Assert.Equal("STORE", (string)articles[off]["scannedByUsername"]);
            // The bay reported is B2, where the off article was loaded, since the UNLOADED post
            // carried no bay.
            Assert.Equal("B2", (string)articles[off]["bay"]);
            // Two articles, one posted as unloaded, give a scanned count of 1.
            Assert.Equal(1, (int)job["articlesScannedCount"]);
            Assert.Equal("STORE", (string)Assert.Single(await client.GetJson($"V22/Api/Unloading/unloadedUsers/{manifest.DocNo}"))["userId"]);
            Assert.Equal(off, (string)Assert.Single(await client.GetJson($"V22/Api/Unloading/GetUnLoadedList/{manifest.DocNo}"))["scanId"]);
        }

        [Fact]
        public async Task Equipment_is_unloaded_one_by_one_or_all_at_once()
        {
            var client = await DepotClient();
            var manifest = LoadingTests.Manifest("MEL", "SYD", 2);
            TestApi.Insert(
                new EquipmentTran { ManDocNo = manifest.DocNo, FleetNo = "F1", EquipmentCode = "PALLET", QuantityLoaded = 3, QuantityUnloaded = 0 },
                new EquipmentTran { ManDocNo = manifest.DocNo, FleetNo = "F1", EquipmentCode = "CAGE", QuantityLoaded = 2, QuantityUnloaded = 0 });

            // Unloading one PALLET raises its quantityUnloaded from 0 to 1 and stamps the time,
            // while CAGE stays at 0.
            await client.PutJson("V22/Api/Unloading/AddEquipmentsUnLoaded", new { manDocNo = manifest.DocNo, equipmentCode = "PALLET", unloadedByUser = "STORE", dateTimeUnloadedStr = "now" });
            var rows = (await client.GetJson($"V22/Api/Loading/loadedEquipments/{manifest.DocNo}")).ToDictionary(r => (string)r["equipmentCode"]);
            Assert.Equal(1, (int)rows["PALLET"]["quantityUnloaded"]);
            Assert.NotNull(rows["PALLET"]["dateTimeUnloaded"]);
            Assert.Equal(0, (int)rows["CAGE"]["quantityUnloaded"]);

            // Bulk unloading brings each row up to its loaded quantity, PALLET from 1 to 3 and
            // CAGE from 0 to 2, and records BULK as the user.
            await client.PutJson("V22/Api/Unloading/BulkUnloading", new { manDocNo = manifest.DocNo, unloadedByUser = "BULK" });
            rows = (await client.GetJson($"V22/Api/Loading/loadedEquipments/{manifest.DocNo}")).ToDictionary(r => (string)r["equipmentCode"]);
            Assert.Equal(3, (int)rows["PALLET"]["quantityUnloaded"]);
            Assert.Equal(2, (int)rows["CAGE"]["quantityUnloaded"]);
            Assert.Equal("BULK", (string)rows["CAGE"]["unloadedByUser"]);
        }
    }
}
