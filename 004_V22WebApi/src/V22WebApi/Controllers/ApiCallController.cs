using EntityModel.Models;
using EntityModel.JsonModels;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using BusinessTeir.BusinessObjects;
using System.Text.Encodings.Web;

namespace V22WebAPi.Controllers
{
    /// <summary>
    /// These actions answer under "V22/Api/Test" and sit directly on ControllerBase, so they get
    /// none of the shared _btx access.
    /// </summary>
    [Route("V22/Api/Test")]
    [ApiController]
    public class ApiCallController : ControllerBase
    {
        [HttpPost("LoginTest")]
        public IActionResult Login(LoginModel log)
        {
            // The request body is ignored; the login and device objects are built here from fixed
            // values and are never sent or returned.
            LoginModel login = new LoginModel();

            Device device = new Device();

            login.reqClass = "Admin";
            login.reqMethod = "login";
            login.username = "user@mail.example";
            login.password = "<password>";
            login.initial = true;
            login.deviceId = "757ce50d9e4ef3bd";

            device.appVersion = 10077;
            // appBuild holds the server's current local time as a string, so its text changes with
            // every call.
            device.appBuild = DateTime.Now.ToString();
            device.pdaMaker = "Google";
            device.pdaModel = "sdk_gphone_x86_64_arm64";
            device.pdaBuild = "sdk_gphone_x86_64_arm64 - userdebug 11 RSR1.201211.001.A1 7054069 dev - keys";
            device.pdaDesign = "generic_x86_64_arm64";
            device.pdaProduct = "sdk_gphone_x86_64_arm64";
            device.pdaSerial = "unknown";
            device.pdaOS = "Android";
            device.pdaVersion = "11";
            device.pdaSDK = 30;

            login.device = device;

            // Every call returns the same empty content result, whatever the input.
            return Content(null);
        }

        [HttpPost("assign")]
        public IActionResult TaskAssign(GPSModel log)
        {
            return Content(null);
        }

        [HttpPost("GetList")]
        public IActionResult TaskUpdate(TaskReceiveModel tsreceive)
        {

            // The carrier id in the request is always overwritten with 362 before it is passed on.
            tsreceive.userInfo.carrierId = 362;

            MobileAppDataRoot mobileApp = new ApiCallManager().TaskUpdate(tsreceive);

            // The manager's result goes unused; the response is always an empty JSON-typed body.
            return Content("", "application/json");
        }


    }
}
