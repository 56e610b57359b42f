/*
 * Exposes test and mobile-app POST endpoints under V22/Api/Test, each handing the request body to
 * a business-tier manager created inside that call. The Task, Tasks, ServiceTask, Manifest,
 * BatchSOG and DepotScan actions route on the body's reqMethod string. A known value runs one
 * manager method and yields an empty 200 response, and any other value, including null, yields 400
 * without touching data. The assign and GetList actions instead serialize the manager's result
 * with Newtonsoft.Json and return it as application/json. No state is shared between actions.
 */
using EntityModel.Models;
using EntityModel.JsonModels;
using EntityModel.Models.PartialModel;
using EntityModel.PartialModel;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using BusinessTeir.BusinessObjects;
using System.Text.Encodings.Web;

namespace V22WebAPi.Controllers
{
    /// <summary>
    /// [ApiController] makes complex action parameters bind from the JSON body and answers a failed
    /// model validation with 400 before the action runs.
    /// </summary>
    [Route("V22/Api/Test")]
    [ApiController]
    public class ApiCallController : ControllerBase
    {
        [HttpPost("LoginTest")]
        public IActionResult Login(LoginModel log)
        {
            // The request body is ignored; the login and device objects are built here from fixed
            // values and returned.
            LoginModel login = new LoginModel();

            Device device = new Device();

            login.reqClass = "Admin";
            login.reqMethod = "login";
            login.username = "user@mail.example";
            login.password = "<password>";
            login.initial = true;
            login.deviceId = "757ce50d9e4ef3bd";

            device.appVersion = 10077;
            // appBuild holds the server's local time as text in the current culture's format, so
            // its exact form depends on the host's culture settings.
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

            // Returning Content with an explicit media type bypasses the MVC output formatters, so
            // property names keep Newtonsoft's default casing rather than the framework
            // serializer's.
            return Content(JsonConvert.SerializeObject(login), "application/json");
        }

        [HttpPost("assign")]
        public IActionResult TaskAssign(GPSModel log)
        {
            // The manager's result is serialized as it stands; a null result is sent as the text
            // null.
            return Content(JsonConvert.SerializeObject(new GPSUpdateManager().GPSUpdate(log)), "application/json");
        }

        [HttpPost("GetList")]
        public IActionResult TaskUpdate(TaskReceiveModel tsreceive)
        {
            MobileAppDataRoot mobileApp = new ApiCallManager().TaskUpdate(tsreceive);

            return Content(JsonConvert.SerializeObject(mobileApp), "application/json");
        }

        [HttpPost("Task")]
        public IActionResult Task(TaskModel model)
        {
            TaskUpdateManager manager = new TaskUpdateManager();
            // Values are matched case-sensitively, so for example "Event" falls to default and
            // returns 400 without calling the manager.
            switch (model.reqMethod)
            {
                case "event": manager.EventTaskProcess(model); break;
                case "receive": manager.ReciveTaskProcess(model); break;
                case "accept": manager.TaskAcceptProcess(model); break;
                case "complete": manager.CompleteTaskProcess(model); break;
                case "reject": manager.RejectTaskProcess(model); break;
                default: return BadRequest();
            }
            return new EmptyResult();
        }

        [HttpPost("Tasks")]
        public IActionResult Tasks(TasksModel model)
        {
            TaskUpdateManager manager = new TaskUpdateManager();
            switch (model.reqMethod)
            {
                case "pallet": manager.PallateTaskProcess(model); break;
                case "itemTracking": manager.ItemTrackingTaskProcess(model); break;
                case "delay": manager.DelayedTaskProcess(model); break;
                case "signature": manager.SignatureTaskProcess(model); break;
                case "photo": manager.PhotoTaskProcess(model); break;
                default: return BadRequest();
            }
            return new EmptyResult();
        }

        [HttpPost("ServiceTask")]
        public IActionResult ServiceTask(ServiceTaskModel model)
        {
            switch (model.reqMethod)
            {
                // The manager is created inside the case, so a rejected reqMethod never constructs
                // one.
                case "service": new TaskUpdateManager().ServiceTaskProcess(model); break;
                default: return BadRequest();
            }
            return new EmptyResult();
        }

        [HttpPost("Manifest")]
        public IActionResult Manifest(ManifestRequestModel model)
        {
            // The manager is created before the switch, so it exists even when reqMethod is
            // rejected and 400 is returned.
            ManifestStageUpdate manager = new ManifestStageUpdate();
            switch (model.reqMethod)
            {
                case "accept": manager.AcceptManifest(model); break;
                case "reject": manager.RejectManifest(model); break;
                case "picked": manager.MarkManifestPicked(model); break;
                case "delivered": manager.MarkManifestDelivered(model); break;
                default: return BadRequest();
            }
            return new EmptyResult();
        }

        [HttpPost("BatchSOG")]
        public IActionResult BatchSOG(BatchSOGModel model)
        {
            switch (model.reqMethod)
            {
                case "batchSOG": new BatchSOGManager().BatchSOGUpdate(model); break;
                default: return BadRequest();
            }
            return new EmptyResult();
        }

        [HttpPost("DepotScan")]
        public IActionResult DepotScan(DepotScanModel model)
        {
            switch (model.reqMethod)
            {
                case "depotScan": new DepotScanManager().DepotScan(model); break;
                default: return BadRequest();
            }
            return new EmptyResult();
        }

    }
}
