/*
 * Serves vehicle, consignment, route, article, equipment and attachment endpoints under
 * V22/Api/Vehicle/. Most actions forward a route value or body straight to a manager from the
 * inherited _btx context and return its result for the framework to serialize. GetPhotos wraps its
 * call in a try/catch that logs the message and the stack trace and then returns null. The other
 * actions let exceptions propagate. GetImage fetches image bytes by id and wraps them in an
 * HttpResponseMessage with a JPEG content type.
 */
using EntityModel.Models;
using BusinessTeir.BusinessObjects;
using V22WebAPi.Controllers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Net.Http;
using System.Net;
using System.IO;

namespace V23WebApi.Controllers
{
    [Route("V22/Api/Vehicle/")]
    [ApiController]
    public class VehicleController : RootApiController
    {

        /// <summary>
        /// Injected through the constructor and used only by GetPhotos to record progress and
        /// failures.
        /// </summary>
        private readonly ILogger<VehicleController> _logger;
        public readonly OxcmfsteManager _vehicle;

        public VehicleController(ILogger<VehicleController> logger)
        {
            _logger = logger;
        }
        /// <summary>
        /// View is a Controller member, so RootApiController derives from Controller and not from
        /// ControllerBase alone.
        /// </summary>
        public IActionResult Index()
        {
            return View();
        }
        [HttpGet("consignmentArticles/{content}")]
        public Jobtracking GetArticlesWithNoManifest(string content)
        {
            return _btx.GetJobTrackingManager().GetArticlesWithNoManifest(content);
       
        }
        [HttpGet("consignments/{conRef}")]
        public Oxcconne ConsignmentsList(string conRef)
        {
            return _btx.GetOxcconneManager().ConsignmentsList(conRef);
        }
        [HttpGet("GetConStage/{conRef}")]
        public Oxcconne GetConStage(string conRef)
        {
            return _btx.GetOxcconneManager().GetConStage(conRef);
        }
        [HttpGet("CheckRouteValid/{route_code}")]
        public Oxcroute CheckRouteValid(string route_code)
        {
            return _btx.GetOxcrouteManager().CheckRouteValid(route_code);
        }
        [HttpGet("GetRego/{fleetNo}")]
        public Oxvveche GetRego(string fleetNo)
        {
            return _btx.GetOxvvecheManager().GetRego(fleetNo);
        }
        /// <summary>
        /// This route takes a depot segment and reads depot equipment from the depot-equipment
        /// manager. The bare equipments route below reads from the job-tracking manager, and the
        /// two routes differ only by that segment.
        /// </summary>
        [HttpGet("equipments/{depot}")]
        public List<DepotEquipment> EquipmentsList(string depot)
        {
            return _btx.GetDepotEquipmentManager().GetEquipments(depot);
        }
        [HttpGet("equipments")]
        public List<Equipment> GetEquipments()
        {
            return _btx.GetJobTrackingManager().GetEquipments();
        }
        /// <summary>
        /// On an exception, the message and the stack trace go out as two separate error log
        /// entries, and null is returned, which the default formatters answer with 204 No Content.
        /// </summary>
        [HttpGet("GetPhotos/{manNo}")]
        public List<Itgfileattach>? GetPhotos(string manNo)
        {
            try
            {
                _logger.LogInformation("Executing...");
                return _btx.GetItgfileattachManager().GetPhotos(manNo);
            }
            catch (Exception ex)
            {
                _logger.LogError(string.Format("Exception occured while executing GetPhotos - Message: {0}",ex.Message));
                _logger.LogError(string.Format("Exception occured while executing GetPhotos - StackTrace: {0}", ex.StackTrace));
            }
            return null;           
        }

        [HttpGet("GetPhotosUnloading/{manNo}")]
        public List<Itgfileattach> GetPhotosUnloading(string manNo)
        {
            return _btx.GetItgfileattachManager().GetPhotosUnloading(manNo);
        }
        [HttpGet("GetSign/{manNo}")]
        public Itgfileattach GetSign(string manNo)
        {
            return _btx.GetItgfileattachManager().GetSign(manNo);
        }
        [HttpGet("GetUnloadSign/{manNo}")]
        public Itgfileattach GetUnloadSign(string manNo)
        {
            return _btx.GetItgfileattachManager().GetUnloadSign(manNo);
        }
        [HttpGet("equipmentBarcodes")]
        public List<EquipmentBarcode> EquipmentsBarcodesList()
        {
            return _btx.GetJobTrackingManager().GetEquipmentsBarcodesList();
        }
        [HttpGet("GetAllArticles/{searchTerm}")]
        public ArticleTracking GetAllArticles(string searchTerm)
        {
            return _btx.GetArticleTrackingManager().GetAllArticles(searchTerm);
        }

        /// <summary>
        /// Both barcode and depot are path segments, so a barcode containing a slash splits into
        /// extra segments and does not match this route.
        /// </summary>
        [HttpGet("GetConsignmentDetails/{barcode}/{depot}")]
        public List<DepotArticle> GetConsignmentDetails(string barcode, string depot)
        {
            return _btx.GetDepotArticleManager().GetDepotConArticles(barcode, depot);
        }

        [HttpGet("GetCurrentActivities/{depot}")]
        public List<Oxcmfste> GetCurrentActivities(string depot)
        {
            return _btx.GetOxcmfsteManager().GetCurrentActivities(depot);
        }

        [HttpPost("AddJobtracking")]
        public void AddJobtracking([FromBody] Jobtracking jobtracking)
        {
            _btx.GetJobTrackingManager().AddJobtracking(jobtracking);
        }
        [HttpGet("GetArticleInfo/{itemId}")]
        public MissingArticle GetArticleInfo(string itemId)
        {
            return _btx.GetMissingArticleManager().GetArticleInfo(itemId);
        }
        [HttpPost("Summary")]
        public void Summary([FromBody] Oxccactd oxccactd)
        {
            _btx.GetOxccaCtdManager().AddSummary(oxccactd);
        }

        /// <summary>
        /// A PUT with the full Oxcmfste body; the manager decides which status fields it applies.
        /// </summary>
        [HttpPut("Status")]
        public void Status([FromBody] Oxcmfste oxcmfste)
        {
            _btx.GetOxcmfsteManager().Status(oxcmfste);
        }
        [HttpGet("volume/{fleet_no}")]
        public Oxvcapae GetVehicleVolume(string fleet_no)
        {
            return _btx.GetOxvcapaeManager().GetVechicleVolume(fleet_no);
        }
        [HttpGet("CheckTrailer/{rego}")]
        public Oxvveche CheckTrailer(string rego)
        {
            return _btx.GetOxvvecheManager().CheckTrailer(rego);
        }
        [HttpGet("Articlevolume/{articleId}")]
        public Oxciteme GetArticleVolume(string articleId)
        {
            return _btx.GetOxcitemeManager().GetArticleVolume(articleId);
        }
        [HttpGet("GetArticleId/{articleId}")]
        public Jobtracking GetArticleId(string articleId)
        {
            return _btx.GetJobTrackingManager().GetArticleId(articleId);
        }
        [HttpGet("GetConDetails/{conNo}")]
        public Oxcconne GetConDetails(string conNo)
        {
            return _btx.GetOxcconneManager().GetConDetails(conNo);
        }
        [HttpPost("photoAttach")]
        public void PhotoAttach([FromBody] Itgfileattach itgfileattach)
        {
            _btx.GetItgfileattachManager().PhotoAttach(itgfileattach);
        }

        [HttpGet("GetImage/{imageId}")]
        public HttpResponseMessage GetImage(int imageId)
        {
            var image= _btx.GetJobTrackingManager().GetImage(imageId);
            // The MemoryStream wraps the fetched byte array; if the manager returns null, the
            // MemoryStream constructor throws ArgumentNullException.
            var stream= new MemoryStream(image);
            var result = new HttpResponseMessage(HttpStatusCode.OK);
            result.Content= new StreamContent(stream);
            // The content type is set on the content headers to image/jpg whatever the stored
            // bytes hold.
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/jpg");
            return result;
        }
    }
}
