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

        private static async Task<(HttpClient client, Igxxusere user)> Driver()
        {
            var user = TestApi.User(u => u.AuthToken = null, "ROLE_MOBILE_USER");
            var login = await TestApi.Client().PostJson("V22/Api/Login/DriverLogin", new { username = user.UserId, password = "secret" });
            Assert.True((bool)login["success"]);
            return (TestApi.Client((string)login["authDetails"]["authToken"]), user);
        }

        private static int NewCarrier() => Random.Shared.Next(1_000_000, int.MaxValue);

        /// <summary>A manifest and one of its consignments for the carrier, with a pallet row, an item and its product.</summary>
        private static (Oxcmfste man, Oxcconne con) Consignment(int carrier, int stage = 1, string status = "ACC")
        {
            var man = new Oxcmfste { ManNo = TestApi.NewKey("M"), Carrierid = carrier, FromLoc = "MEL", ToLoc = "SYD", Complete = "N" };
            var con = new Oxcconne { RefNo = TestApi.NewKey("C"), Carrierid = carrier, StageNum = stage, DocStatus = status, ManNo = man.ManNo, CustCode = "CUST", RecName = "Receiver", Service = TestApi.NewKey("S") };
            TestApi.Insert(man, con, new Oxcsertr { ServiceType = con.Service, Description = "Express" });
            var product = TestApi.NewKey("P");
            TestApi.Insert(new Oxccpale { ConDocNo = con.DocNo, ConDocType = "C", ChepOut = 2 },
                new Oxciteme { DocNo = con.DocNo, RefNo = con.RefNo, ItemCode = product, ItemQty = 3, TrackQty = 3 },
                new Igtliteme { ProductCode = product, CustCode = "CUST", Description = "Boxes" },
                new Jobtracking { Jobid = con.DocNo, Eventtype = "PreScan", Content = "BC" + con.RefNo });
            return (man, con);
        }

        [Fact]
        public async Task GetList_makes_and_lists_the_carriers_tasks_jobs_and_manifests()
        {
            var (client, user) = await Driver();
            var carrier = NewCarrier();
            var (man, con) = Consignment(carrier);
            var request = new { userInfo = new { userId = user.UserId, carrierId = carrier } };

            var first = (await client.PostJson(Base + "GetList", request))["task"];
            var task = first["task"].Single();
            Assert.Equal("PIC", (string)task["type"]);
            Assert.Equal(con.DocNo, (int)task["jobDocNo"]);
            Assert.Equal(man.DocNo, (int)task["manDocNo"]);
            var job = first["job"].Single();
            Assert.Equal(con.RefNo, (string)job["refNo"]);
            Assert.Equal("Express", (string)job["serviceType"]["desc"]);
            Assert.Equal(2, (int)job["palletData"]["chepOut"]);
            Assert.Equal("BC" + con.RefNo, (string)job["trackingItems"].Single()["barcodeList"].Single());
            var manifest = first["man"].Single();
            Assert.Equal(man.DocNo, (int)manifest["docNo"]);
            Assert.Equal("MEL", (string)manifest["from"]);
            Assert.Contains((int)task["id"], manifest["taskIdList"].Select(t => (int)t));

            // The tasks made by the first call are read back, not made again.
            var second = (await client.PostJson(Base + "GetList", request))["task"];
            Assert.Equal((int)task["id"], (int)second["task"].Single()["id"]);
            Assert.Equal(2, second["man"].Single()["taskIdList"].Count());
        }

        [Fact]
        public async Task Assign_stores_the_fix_for_the_drivers_scheduled_vehicle()
        {
            var (client, user) = await Driver();
            var driver = TestApi.NewKey("DRV");
            var fleet = TestApi.NewKey("F");
            TestApi.Insert(new Oxvdrivr { DriverCode = driver }, new Oxvshede { DriverCode = driver, FleetNo = fleet }, new Oxvveche { FleetNo = fleet });
            var fix = new { battery = 80, gprmc = "$GPRMC,1", latitude = -37.81m, longitude = 144.96m, userInfo = new { userId = user.UserId, driver } };

            var first = await client.PostJson(Base + "assign", fix);
            Assert.True((bool)first["result"]);
            Assert.Equal(0, (int)first["resultCode"]);
            await client.PostJson(Base + "assign", new { battery = 70, gprmc = "$GPRMC,2", latitude = -37.5m, longitude = 145m, userInfo = new { userId = user.UserId, driver } });

            using var ctx = new localdbContext();
            var tracks = ctx.Vehicletrackings.Where(t => t.Fleetno == fleet).OrderBy(t => t.Id).ToList();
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
