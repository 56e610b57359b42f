/*
 * Checks the driver app's read routes and its photo and signature uploads, each test signing in
 * through LoadingTests.DriverClient and inserting rows under fresh keys. Lookups are asserted one
 * field at a time against values the test set, and codes made up on the spot check the empty
 * answers. Equipment listings take no key and rows from earlier runs remain, so those assertions
 * use Assert.Contains. The photo test posts five attachments with different descriptions, then
 * shows how each read route picks among them by description.
 */
using EntityModel.Models;
using Newtonsoft.Json.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>The driver app's look-ups (consignments, vehicles, articles, equipment) and its photos and signatures.</summary>
    public class VehicleTests
    {
        [Fact]
        public async Task A_driver_sees_todays_open_manifests()
        {
            var client = await LoadingTests.DriverClient();
            // A fresh driver key makes this manifest the only one the route can return for this
            // driver.
            var driver = TestApi.NewKey("DRV");
            var manifest = LoadingTests.Manifest("MEL", "SYD", driver: driver);

            Assert.Equal(manifest.ManNo, (string)Assert.Single(await client.GetJson($"V22/Api/Manifest/manifest/{driver}"))["manNo"]);
        }

        [Fact]
        public async Task Status_of_an_unknown_manifest_answers_as_on_success()
        {
            var client = await LoadingTests.DriverClient();

            // The manNo matches no manifest, yet the reply still reports success.
            Assert.True((bool)(await client.PutJson("V22/Api/Vehicle/Status", new { manNo = TestApi.NewKey("M"), loadingStatus = 1 }))["success"]);
        }

        [Fact]
        public async Task Consignments_routes_vehicles_and_articles_are_looked_up_by_their_codes()
        {
            var client = await LoadingTests.DriverClient();
            var con = new Oxcconne { RefNo = TestApi.NewKey("C"), StageNum = 3, DocStatus = "LOAD", RecName = "Receiver" };
            var route = new Oxcroute { RouteCode = TestApi.NewKey("R"), Description = "Melbourne run" };
            var vehicle = new Oxvveche { FleetNo = TestApi.NewKey("F"), Rego = TestApi.NewKey("RG"), VehClass = "TRL" };
            var capacity = new Oxvcapae { VehClass = TestApi.NewKey("V"), FleetNo = vehicle.FleetNo, MaxVolume = 40.5m };
            var item = new Oxciteme { ItemVol = 1.25m, ItemWt = 12m, ScanCode = TestApi.NewKey("I") };
            var missing = new MissingArticle { ScanId = TestApi.NewKey("A"), MissingDepot = "MEL", MissingComment = "not on bay" };
            var depotArticle = new DepotArticle { DepotCode = TestApi.NewKey("D"), ConRefNo = con.RefNo, ArticleId = "ART1", Bay = "B3" };
            // All seven rows go in through one SaveChanges, and con.DocNo and item.LineId are read
            // from the objects only after it.
            TestApi.Insert(con, route, vehicle, capacity, item, missing, depotArticle);

            Assert.Equal("Receiver", (string)(await client.GetJson($"V22/Api/Vehicle/consignments/{con.RefNo}"))["recName"]);
            Assert.Equal(3, (int)(await client.GetJson($"V22/Api/Vehicle/GetConStage/{con.RefNo}"))["stageNum"]);
            Assert.Equal(con.DocNo, (int)(await client.GetJson($"V22/Api/Vehicle/GetConDetails/{con.RefNo}"))["docNo"]);
            Assert.Equal("Melbourne run", (string)(await client.GetJson($"V22/Api/Vehicle/CheckRouteValid/{route.RouteCode}"))["description"]);
            Assert.Equal(vehicle.Rego, (string)(await client.GetJson($"V22/Api/Vehicle/GetRego/{vehicle.FleetNo}"))["rego"]);
            Assert.Equal(vehicle.FleetNo, (string)(await client.GetJson($"V22/Api/Vehicle/CheckTrailer/{vehicle.Rego}"))["fleetNo"]);
            Assert.Equal(40.5m, (decimal)(await client.GetJson($"V22/Api/Vehicle/volume/{vehicle.FleetNo}"))["maxVolume"]);
            Assert.Equal(1.25m, (decimal)(await client.GetJson($"V22/Api/Vehicle/Articlevolume/{item.LineId}"))["itemVol"]);
            Assert.Equal("not on bay", (string)(await client.GetJson($"V22/Api/Vehicle/GetArticleInfo/{missing.ScanId}"))["missingComment"]);
            // Depot articles are looked up by consignment and depot together, so the same
            // consignment under depot OTHER yields an empty list.
            Assert.Equal("B3", (string)Assert.Single(await client.GetJson($"V22/Api/Vehicle/GetConsignmentDetails/{con.RefNo}/{depotArticle.DepotCode}"))["bay"]);
            Assert.Empty(await client.GetJson($"V22/Api/Vehicle/GetConsignmentDetails/{con.RefNo}/OTHER"));

            // unknown codes answer with no body
            Assert.Equal(JTokenType.Null, (await client.GetJson($"V22/Api/Vehicle/consignments/{TestApi.NewKey("C")}")).Type);
            // Read turns an empty body into a JSON null, and because it also asserts a success
            // status, these unknown codes must answer with a 2xx rather than a 404.
            Assert.Equal(JTokenType.Null, (await client.GetJson($"V22/Api/Vehicle/CheckRouteValid/{TestApi.NewKey("R")}")).Type);
        }

        [Fact]
        public async Task Equipment_kinds_and_their_barcodes_are_listed()
        {
            var client = await LoadingTests.DriverClient();
            var name = TestApi.NewKey("Pallet ");
            var equipment = new Equipment { Name = name, Quantity = 1, Weight = 20m };
            TestApi.Insert(equipment);
            // The barcode is built only after the equipment row is saved, so the equipment.Code it
            // points at is the stored value.
            var barcode = new EquipmentBarcode { Barcode = TestApi.NewKey("EB"), EquipmentCode = equipment.Code };
            TestApi.Insert(barcode);

            // Contains is used rather than Single because these listings take no key and rows from
            // earlier runs remain in the database.
            Assert.Contains(await client.GetJson("V22/Api/Vehicle/equipments"), e => (string)e["name"] == name && (int)e["code"] == equipment.Code);
            Assert.Contains(await client.GetJson("V22/Api/Vehicle/equipmentBarcodes"), b => (string)b["barcode"] == barcode.Barcode && (int)b["equipmentCode"] == equipment.Code);
        }

        [Fact]
        public async Task Photos_and_signatures_attached_to_a_manifest_are_read_back()
        {
            var client = await LoadingTests.DriverClient();
            var manNo = TestApi.NewKey("M");
            var bytes = new byte[] { 0xFF, 0xD8, 1, 2, 3 };

            // Loading is posted twice, which is where GetPhotos gets its count of two; each of the
            // other three descriptions is read by its own route.
            foreach (var description in new[] { "Loading", "Loading", "Unloading", "Final Signature", "Unload Final Signature" })
                await client.PostJson("V22/Api/Vehicle/photoAttach", new { entityClass = "Manifest", entityKey = manNo, fileName = "p.jpg", description, file = bytes, uploadUser = "DRV" });

            var photos = await client.GetJson($"V22/Api/Vehicle/GetPhotos/{manNo}");
            Assert.Equal(2, photos.Count());
            // The photo list gives fileName as null even though p.jpg was sent, so the listing
            // leaves out the file name.
            Assert.Null((string)photos[0]["fileName"]);
            var unloading = Assert.Single(await client.GetJson($"V22/Api/Vehicle/GetPhotosUnloading/{manNo}"));
            var sign = await client.GetJson($"V22/Api/Vehicle/GetSign/{manNo}");
            Assert.Equal("Final Signature", (string)sign["description"]);
            Assert.NotNull(sign["uploadTime"]);
            Assert.Equal("Unload Final Signature", (string)(await client.GetJson($"V22/Api/Vehicle/GetUnloadSign/{manNo}"))["description"]);

            // The image is fetched by the id of the unloading photo, and it must come back as
            // image/jpg with the posted bytes unchanged.
            var image = await client.GetAsync($"V22/Api/Vehicle/GetImage/{(int)unloading["id"]}");
            Assert.True(image.IsSuccessStatusCode);
            Assert.Equal("image/jpg", image.Content.Headers.ContentType.MediaType);
            Assert.Equal(bytes, await image.Content.ReadAsByteArrayAsync());
        }
    }
}
