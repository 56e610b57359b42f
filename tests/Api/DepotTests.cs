/*
 * Integration tests that drive the depot HTTP routes as a signed-in store person and check the
 * JSON that comes back. Each test makes fresh keys with TestApi.NewKey so rows left by other tests
 * or runs don't match. Where a route only reads, the rows are seeded with TestApi.Insert before
 * sign-in. Many tests write through one route and read back through another, so the calls within a
 * test must keep their order: each assertion depends on the state the earlier posts and puts left.
 * A lookup that matches nothing is expected to return a JSON null token rather than an error.
 */
using EntityModel.Models;
using Newtonsoft.Json.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>The depot routes, with a store person's token from Login/DepotLogin.</summary>
    public class DepotTests
    {
        /// <summary>
        /// Route prefix shared by most calls below; each path is appended with no leading slash.
        /// </summary>
        private const string Base = "V22/Api/Depot/";

        /// <summary>
        /// Signs in through the depot login with the store person role; the lambda sets the depot
        /// code on the user SignIn sets up, and only the client is kept from the returned tuple.
        /// </summary>
        private static async Task<HttpClient> StorePerson(string depot) =>
            (await TestApi.SignIn("V22/Api/Login/DepotLogin", "ROLE_STOREPERSON", u => u.DepotCode = depot)).client;

        [Fact]
        public async Task GetDepot_returns_the_depot_and_nothing_for_an_unknown_code()
        {
            var depot = TestApi.NewKey("D");
            // Seeded directly because GetDepot only reads; the insert comes before sign-in so the
            // depot exists when the token is made for it.
            TestApi.Insert(new Oxvdepor { DepotCode = depot, Description = "North depot", State = "VIC" });
            var client = await StorePerson(depot);

            var found = await client.GetJson(Base + "GetDepot/" + depot);
            Assert.Equal(depot, (string)found["depotCode"]);
            Assert.Equal("North depot", (string)found["description"]);

            // A second fresh key matches no depot, so the body must be a JSON null token, not an
            // error status or an empty object.
            Assert.Equal(JTokenType.Null, (await client.GetJson(Base + "GetDepot/" + TestApi.NewKey("D"))).Type);
        }

        [Fact]
        public async Task CheckBay_finds_the_bay_by_its_barcode()
        {
            var depot = TestApi.NewKey("D");
            var barcode = TestApi.NewKey("BAY");
            // The bay's code and its barcode differ, so the lookup below proves the route matches
            // on the barcode column.
            TestApi.Insert(new DepotBay { DepotCode = depot, Code = "B1", Barcode = barcode, Name = "Bay one" });
            var client = await StorePerson(depot);

            var bay = await client.GetJson(Base + "CheckBay/" + barcode);
            Assert.Equal("B1", (string)bay["code"]);
            Assert.Equal(depot, (string)bay["depotCode"]);

            // An unknown barcode gives a null body, the same as an unknown depot code above.
            Assert.Equal(JTokenType.Null, (await client.GetJson(Base + "CheckBay/" + TestApi.NewKey("BAY"))).Type);
        }

        [Fact]
        public async Task FloorScan_finds_the_article_at_the_depot_or_anywhere()
        {
            var depot = TestApi.NewKey("D");
            var article = TestApi.NewKey("A");
            TestApi.Insert(new DepotArticle { DepotCode = depot, ArticleId = article, ConRefNo = "C1", Bay = "B2" });
            var client = await StorePerson(depot);

            // With a depot segment the lookup is limited to that depot; without one, as in the
            // next call, the article is found at whatever depot holds it.
            var atDepot = await client.GetJson($"{Base}FloorScan/{article}/{depot}");
            Assert.Equal("B2", (string)atDepot["bay"]);
            var anywhere = await client.GetJson($"{Base}FloorScan/{article}");
            Assert.Equal(depot, (string)anywhere["depotCode"]);

            // The article exists, but at another depot, so the depot-limited lookup still returns
            // null.
            Assert.Equal(JTokenType.Null, (await client.GetJson($"{Base}FloorScan/{article}/{TestApi.NewKey("D")}")).Type);
        }

        [Fact]
        public async Task Article_lists_a_manifests_consignments_with_loaded_and_unloaded_articles()
        {
            var depot = TestApi.NewKey("D");
            var man = TestApi.NewKey("M");
            // A random doc number from 100,000,000 up, so manifest lines seeded by other tests or
            // runs are unlikely to share it; the manifest number `man` is never inserted and only
            // travels in the URL.
            var manDocNo = Random.Shared.Next(100_000_000, int.MaxValue);
            var town = new Igtllocar { LocCode = TestApi.NewKey("L"), Suburb = "Carlton" };
            var con = new Oxcconne { RefNo = TestApi.NewKey("C"), SendName = "Sender", RecName = "Receiver", RAddress1 = "1 Road", DestinCode = town.LocCode, RecState = "VIC", RecPostCode = "3053" };
            var item = new Oxciteme { ItemWt = 12.5m, ItemVol = 0.25m };
            // These go in first because the rows below read con.DocNo and item.LineId after this
            // insert.
            TestApi.Insert(town, con, item);
            var loaded = TestApi.NewKey("S");
            var waiting = TestApi.NewKey("S");
            // Three tracking events hang off the one item: PreScan and ScanCode rows become
            // articles, the Delivered row does not; only the PreScan scan has a LOADED activity
            // against the manifest doc number.
            TestApi.Insert(
                new Oxcmfstd { DocNo = manDocNo, LineNo = 1, ConNoteNo = con.DocNo, ConRefNo = con.RefNo },
                // A manifest line whose consignment is gone is left out.
                new Oxcmfstd { DocNo = manDocNo, LineNo = 2, ConNoteNo = -1, ConRefNo = TestApi.NewKey("C") },
                new Jobtracking { Jobid = con.DocNo, Jobref = con.RefNo, Itemid = item.LineId, Eventtype = "PreScan", Content = loaded },
                new Jobtracking { Jobid = con.DocNo, Jobref = con.RefNo, Itemid = item.LineId, Eventtype = "ScanCode", Content = waiting },
                new Jobtracking { Jobid = con.DocNo, Jobref = con.RefNo, Itemid = item.LineId, Eventtype = "Delivered", Content = TestApi.NewKey("S") },
                new ArticleTracking { ManDocNo = manDocNo, ActivityType = "LOADED", ScanId = loaded, UserId = "loader", TrailerNo = "T9" });
            var client = await StorePerson(depot);

            // The route takes both the manifest number and its doc number; the manifest number
            // asserted below is the one from the URL.
            var job = await client.GetJson($"{Base}article/{man}/{manDocNo}");

            Assert.Equal(1, (int)job["jobType"]);
            Assert.Equal(man, (string)job["manifestNumber"]);
            // Only one consignment, because the manifest line whose consignment number matches no
            // consignment is dropped.
            var consignment = Assert.Single(job["consignments"]);
            // The suburb is joined in from the location whose code is the consignment's
            // destination code.
            Assert.Equal("Carlton", (string)consignment["deliverToSuburb"]);
            // Two articles: the PreScan and ScanCode events; the Delivered event adds none.
            Assert.Equal(2, consignment["articles"].Count());
            // The loaded article takes its user and trailer from the ArticleTracking row and its
            // weight from the item, here 12.5.
            var done = consignment["articles"].Single(a => (string)a["scanId"] == loaded);
            Assert.True((bool)done["isScanned"]);
            Assert.Equal("loader", (string)done["scannedByUsername"]);
            Assert.Equal("T9", (string)done["trailer1"]);
            Assert.Equal(12.5m, (decimal)done["weight"]);
            Assert.False((bool)consignment["articles"].Single(a => (string)a["scanId"] == waiting)["isScanned"]);
            // Of the two articles one has a LOADED activity, so one is scanned and one is still to
            // scan.
            Assert.Equal(1, (int)job["articlesScannedCount"]);
            Assert.Equal(1, (int)job["articlesToScanCount"]);
        }

        [Fact]
        public async Task Articles_loaded_at_a_depot_are_listed_by_registration_and_removed()
        {
            var depot = TestApi.NewKey("D");
            var registered = TestApi.NewKey("A");
            var unregistered = TestApi.NewKey("A");
            var client = await StorePerson(depot);

            // Only this article is posted with a consignment reference and receipt details; the
            // field names keep the API's own spelling.
            await client.PostJson(Base + "AddDepotArticlesLoaded", new { depotCode = depot, articleId = registered, conRefNo = "C1", bay = "B1", recievedBy = "me", recievedTimeStr = "2026-12-14T10:00:00" });
            await client.PostJson(Base + "AddDepotArticlesLoaded", new { depotCode = depot, articleId = unregistered, bay = "B2" });

            // The depot list holds just the registered article, and its receipt time was parsed
            // from the posted string.
            var listed = Assert.Single(await client.GetJson(Base + "depotArticles/" + depot));
            Assert.Equal(registered, (string)listed["articleId"]);
            Assert.NotEqual(JTokenType.Null, listed["recievedTime"].Type);
            // The article posted with only a bay shows here instead, with a null receipt time
            // since none was sent.
            var unlisted = Assert.Single(await client.GetJson(Base + "GetUnregisteredArticles/" + depot));
            Assert.Equal(unregistered, (string)unlisted["articleId"]);
            Assert.Equal(JTokenType.Null, unlisted["recievedTime"].Type);
            // The stock take lookup by article and depot returns the bay it was loaded to.
            Assert.Equal("B1", (string)(await client.GetJson($"{Base}GetStockTakeArticle/{registered}/{depot}"))["bay"]);

            await client.PostJson(Base + "RemoveDepotArticlesLoaded", new { depotCode = depot, articleId = registered });
            // Removing an article that was never added must not fail and must leave the other rows
            // alone.
            await client.PostJson(Base + "RemoveDepotArticlesLoaded", new { depotCode = depot, articleId = TestApi.NewKey("A") });
            Assert.Empty(await client.GetJson(Base + "depotArticles/" + depot));
            // Removal hit only the registered article; the unregistered one is still listed.
            Assert.Single(await client.GetJson(Base + "GetUnregisteredArticles/" + depot));
        }

        [Fact]
        public async Task A_stock_take_is_started_counted_and_finished()
        {
            var depot = TestApi.NewKey("D");
            var user = TestApi.NewKey("U");
            var article = TestApi.NewKey("A");
            var client = await StorePerson(depot);

            // The start time arrives as a string and is parsed into startTime, as the read-back
            // below checks.
            await client.PostJson(Base + "StoreDepotStockTake", new { depotCode = depot, userId = user, type = "Full", status = "New", scope = 1, startTimeStr = "2026-12-14T10:00:00" });
            // Looked up by depot and user; the generated id is read back here because the later
            // line posts need it.
            var take = await client.GetJson($"{Base}GetDepotStockTake/{depot}/{user}");
            var id = (int)take["id"];
            Assert.Equal("New", (string)take["status"]);
            Assert.NotEqual(JTokenType.Null, take["startTime"].Type);
            // GetStockTake lists the depot's open takes and fills startTimeStr on the way out.
            var open = Assert.Single(await client.GetJson(Base + "GetStockTake/" + depot));
            Assert.Equal(id, (int)open["id"]);
            Assert.False(string.IsNullOrEmpty((string)open["startTimeStr"]));

            // Two lines on the same take: type 1 is an article counted once, type 2 an equipment
            // code counted four times.
            await client.PostJson(Base + "StoreDepotStockTakeLine", new { stockTakeId = id, articleId = article, quantityExpected = 3, quantityCounted = 1, type = 1 });
            await client.PostJson(Base + "StoreDepotStockTakeLine", new { stockTakeId = id, articleId = "7", quantityExpected = 5, quantityCounted = 4, type = 2 });
            // Update adds one to the line's counted quantity: 1 becomes 2.
            await client.PostJson(Base + "UpdateDepotStockTakeLine", new { stockTakeId = id, articleId = article });
            Assert.Equal(2, (int)(await client.GetJson($"{Base}alreadyScanned/{id}/{article}"))["quantityCounted"]);
            // An article with no line on this take gives a null body.
            Assert.Equal(JTokenType.Null, (await client.GetJson($"{Base}alreadyScanned/{id}/{TestApi.NewKey("A")}")).Type);
            // The type segment filters lines: type 1 returns only the article, type 2 only the
            // equipment line with its count of 4.
            Assert.Equal(article, (string)Assert.Single(await client.GetJson($"{Base}GetStockTakeArticles/{depot}/{id}/1"))["articleId"]);
            Assert.Equal(4, (int)Assert.Single(await client.GetJson($"{Base}GetStockTakeEquipment/{depot}/{id}/2"))["quantityCounted"]);

            // Finishing is a PUT carrying the id; it sets the status to Complete and parses the
            // end time.
            await client.PutJson(Base + "StoreDepotStockTakeFinish", new { id, depotCode = depot, userId = user, endTimeStr = "2026-12-14T11:00:00" });
            var finished = await client.GetJson($"{Base}GetDepotStockTake/{depot}/{user}");
            Assert.Equal("Complete", (string)finished["status"]);
            Assert.NotEqual(JTokenType.Null, finished["endTime"].Type);
            // A completed take is no longer listed as open for the depot.
            Assert.Empty(await client.GetJson(Base + "GetStockTake/" + depot));
        }

        [Fact]
        public async Task Stock_take_lines_and_takes_are_removed()
        {
            var depot = TestApi.NewKey("D");
            var user = TestApi.NewKey("U");
            var article = TestApi.NewKey("A");
            var client = await StorePerson(depot);
            // This take is stored with no type or start time.
            await client.PostJson(Base + "StoreDepotStockTake", new { depotCode = depot, userId = user, status = "New" });
            var id = (int)(await client.GetJson($"{Base}GetDepotStockTake/{depot}/{user}"))["id"];
            // The line is posted with no counted quantity, so it is null.
            await client.PostJson(Base + "StoreDepotStockTakeLine", new { stockTakeId = id, articleId = article, type = 1 });

            // Updating a null count leaves it null rather than starting it at one.
            await client.PostJson(Base + "UpdateDepotStockTakeLine", new { stockTakeId = id, articleId = article });
            Assert.Equal(JTokenType.Null, (await client.GetJson($"{Base}alreadyScanned/{id}/{article}"))["quantityCounted"].Type);

            // RemoveItemLine deletes the line by take id and article; a later lookup of it returns
            // null.
            await client.PostJson(Base + "RemoveItemLine", new { stockTakeId = id, articleId = article });
            Assert.Equal(JTokenType.Null, (await client.GetJson($"{Base}alreadyScanned/{id}/{article}")).Type);
            // RemoveItem deletes the take itself by id, so the lookup by depot and user then finds
            // nothing.
            await client.PostJson(Base + "RemoveItem", new { id });
            Assert.Equal(JTokenType.Null, (await client.GetJson($"{Base}GetDepotStockTake/{depot}/{user}")).Type);
        }

        [Fact]
        public async Task Equipment_counts_start_from_the_assigned_quantity_and_move_by_each_call()
        {
            var depot = TestApi.NewKey("D");
            // Code 7 has no current quantity; code 8 has one seeded far below zero.
            TestApi.Insert(new DepotEquipment { DepotCode = depot, EquipmentCode = 7, AssignedQuantity = 10 },
                new DepotEquipment { DepotCode = depot, EquipmentCode = 8, AssignedQuantity = 4, CurrentQuantity = -99999 });
            var client = await StorePerson(depot);
            // Reads the current quantity through the vehicle route's equipment list; a null JSON
            // value becomes a null int.
            async Task<int?> Count(int code) =>
                (int?)(await client.GetJson("V22/Api/Vehicle/equipments/" + depot)).Single(e => (int)e["equipmentCode"] == code)["currentQuantity"];

            // With no current quantity the count starts from the assigned 10, so one add gives 11.
            await client.PutJson(Base + "AddDepotEquipments", new { depotCode = depot, equipmentCode = 7 });
            Assert.Equal(11, await Count(7));
            // Bulk add adds the posted amount: 11 + 5 = 16.
            await client.PutJson(Base + "BulkAddDepotEquipments", new { depotCode = depot, equipmentCode = 7, currentQuantity = 5 });
            Assert.Equal(16, await Count(7));
            // Subtract takes one off: 16 - 1 = 15.
            await client.PutJson(Base + "SubtractDepotEquipments", new { depotCode = depot, equipmentCode = 7 });
            Assert.Equal(15, await Count(7));

            // The seeded current quantity is not the start here: the result is the assigned 4
            // minus one, 3.
            await client.PutJson(Base + "SubtractDepotEquipments", new { depotCode = depot, equipmentCode = 8 });
            Assert.Equal(3, await Count(8));
            // Bulk add with no amount posted leaves the count null, not 3.
            await client.PutJson(Base + "BulkAddDepotEquipments", new { depotCode = depot, equipmentCode = 8 });
            Assert.Null(await Count(8));
            // Code 9 has no row at this depot; adding to it creates none, so the list still holds
            // two.
            await client.PutJson(Base + "AddDepotEquipments", new { depotCode = depot, equipmentCode = 9 });
            Assert.Equal(2, (await client.GetJson("V22/Api/Vehicle/equipments/" + depot)).Count());
        }

        [Fact]
        public async Task A_missing_article_is_listed_until_it_is_found()
        {
            var depot = TestApi.NewKey("D");
            var other = TestApi.NewKey("D");
            var scan = TestApi.NewKey("S");
            var client = await StorePerson(depot);

            // The missing time is sent as a string and parsed, as the non-null missingTime below
            // shows.
            await client.PostJson(Base + "MissingArticles", new { scanId = scan, missingDepot = depot, missingBay = "B1", missingUser = "me", missingComment = "not on shelf", missingTimeStr = "2026-12-14T10:00:00" });
            var missing = Assert.Single(await client.GetJson(Base + "GetMissingItems/" + depot));
            Assert.Equal(scan, (string)missing["scanId"]);
            Assert.NotEqual(JTokenType.Null, missing["missingTime"].Type);

            // The update finds the record by scan id and moves it to the other depot and bay.
            await client.PutJson(Base + "updateMissingArticles", new { scanId = scan, missingDepot = other, missingBay = "B2", missingUser = "me" });
            Assert.Empty(await client.GetJson(Base + "GetMissingItems/" + depot));
            Assert.Equal("B2", (string)Assert.Single(await client.GetJson(Base + "GetMissingItems/" + other))["missingBay"]);

            // Marking it found takes it off every missing list, and it does not show in the
            // depot's found list either.
            await client.PutJson(Base + "updateFoundArticles", new { scanId = scan, foundDepot = depot, foundBay = "B3", foundUser = "me", foundTimeStr = "2026-12-14T11:00:00" });
            Assert.Empty(await client.GetJson(Base + "GetMissingItems/" + other));
            Assert.Empty(await client.GetJson(Base + "GetFoundItems/" + depot));
        }

        [Fact]
        public async Task A_found_article_is_listed_until_it_is_reported_missing()
        {
            var depot = TestApi.NewKey("D");
            var scan = TestApi.NewKey("S");
            var client = await StorePerson(depot);

            // The found time and comment are stored with the record and come back in the depot's
            // found list.
            await client.PostJson(Base + "FoundArticles", new { scanId = scan, foundDepot = depot, foundBay = "B1", foundUser = "me", foundComment = "on the floor", foundTimeStr = "2026-12-14T10:00:00" });
            var found = Assert.Single(await client.GetJson(Base + "GetFoundItems/" + depot));
            Assert.Equal("on the floor", (string)found["foundComment"]);
            Assert.NotEqual(JTokenType.Null, found["foundTime"].Type);

            // An update for an unknown scan id leaves the found record in place.
            await client.PutJson(Base + "updateMissingArticles", new { scanId = TestApi.NewKey("S"), missingDepot = depot });
            Assert.Single(await client.GetJson(Base + "GetFoundItems/" + depot));
            // Reporting the found scan missing takes it off the found list, and it does not appear
            // in the missing list.
            await client.PutJson(Base + "updateMissingArticles", new { scanId = scan, missingDepot = depot });
            Assert.Empty(await client.GetJson(Base + "GetFoundItems/" + depot));
            Assert.Empty(await client.GetJson(Base + "GetMissingItems/" + depot));
        }
    }
}
