/*
 * Serves the loading side of manifests under V22/Api/Loading/. It lists manifests for a route and
 * depot, reads loading status, details and start records, and records loaded articles, equipment,
 * entries and manifest summaries. Each action forwards its route values or JSON body to a manager
 * from the inherited _btx and returns that result as is. Void actions end up as the success JSON
 * built by ResponseHandlerFilter.
 */
using EntityModel.Models;
using EntityModel.UiModel;
using Microsoft.AspNetCore.Mvc;
using V22WebAPi.Controllers;

namespace V23WebApi.Controllers
{
    [Route("V22/Api/Loading/")]
    [ApiController]
    public class LoadingController : RootApiController
    {
        /// <summary>
        /// Route code comes before depot code in the path, matching the order passed to the
        /// manager.
        /// </summary>
        [HttpGet("manifest/{route_code}/{depot_code}")]
        public List<Oxcmfste> ManifestList(string route_code, string depot_code)
        {
            return _btx.GetOxcmfsteManager().GetManifestByRegoNumberLoading(route_code, depot_code);
        }

        [HttpGet("IsManifestLoadingSubmitted/{man_no}")]
        public Oxcmfste IsManifestLoadingSubmitted(string man_no)
        {
            return _btx.GetOxcmfsteManager().IsManifestLoadingSubmitted(man_no);
        }

        [HttpGet("GetLoadingDetails/{man_no}")]
        public Manifestsummary GetLoadingDetails(string man_no)
        {
            return _btx.GetOxccaCtdManager().GetLoadingDetails(man_no);
        }

        /// <summary>
        /// doc_no is an int route value, so GetLoadingStart/12 binds 12, while a non-numeric
        /// segment is rejected with 400 by [ApiController].
        /// </summary>
        [HttpGet("GetLoadingStart/{doc_no}")]
        public Oxccactd GetLoadingStart(int doc_no)
        {
            return _btx.GetOxccaCtdManager().GetLoadingStart(doc_no);
        }

        [HttpGet("loadedEquipments/{doc_no}")]
        public List<EquipmentTran> LoadedEquipmentsList(int doc_no)
        {
            return _btx.GetEquipmentTranManager().GetLoadedEquipments(doc_no);
        }

        [HttpGet("GetManifestLoadedEquipments/{doc_no}")]
        public List<EquipmentTran> GetManifestLoadedEquipments(int doc_no)
        {
            return _btx.GetEquipmentTranManager().GetManifestLoadedEquipments(doc_no);
        }

        [HttpPost("AddArticlesLoaded")]
        public void AddArticlesLoaded([FromBody] ArticleTracking articleTracking)
        {
            _btx.GetArticleTrackingManager().AddArticlesLoaded(articleTracking);
        }

        [HttpPost("AddManifestSummary")]
        public void AddManifestSummary([FromBody] Manifestsummary summary)
        {
            _btx.GetJobTrackingManager().AddManifestSummary(summary);
        }

        /// <summary>
        /// Takes a DepotEquipment body under the loading prefix, using the same
        /// GetDepotEquipmentManager getter as the equipment routes in DepotController.
        /// </summary>
        [HttpPost("AddEntry")]
        public void AddEntry([FromBody] DepotEquipment depotEquipment)
        {
            _btx.GetDepotEquipmentManager().AddEntry(depotEquipment);

        }

        /// <summary>
        /// Removals are split by target into loaded article tracking, unloaded article tracking and
        /// job tracking, each with its own route and body type.
        /// </summary>
        [HttpPost("RemoveArticlesLoaded")]
        public void RemoveArticlesLoaded([FromBody] ArticleTracking articleTracking)
        {
            _btx.GetArticleTrackingManager().RemoveArticlesLoaded(articleTracking);
        }

        [HttpPost("RemoveArticlesUnloaded")]
        public void RemoveArticlesUnloaded([FromBody] ArticleTracking articleTracking)
        {
            _btx.GetArticleTrackingManager().RemoveArticlesUnloaded(articleTracking);
        }

        [HttpPost("RemoveArticlesLoadedJobTracking")]
        public void RemoveArticlesLoadedJobTracking([FromBody] Jobtracking Jobtracking)
        {
            _btx.GetJobTrackingManager().RemoveArticlesLoadedJobTracking(Jobtracking);
        }

        [HttpPost("AddEquipmentsLoaded")]
        public void AddEquipmentsLoaded([FromBody] EquipmentTran equipmenttrans)
        {
            _btx.GetEquipmentTranManager().AddEquipmentsLoaded(equipmenttrans);
        }

        /// <summary>
        /// Decreasing and updating loaded equipment use PUT while adding uses POST, so the verb
        /// must match each path.
        /// </summary>
        [HttpPut("DecreaseEquipmentsLoaded")]
        public void DecreaseEquipmentsLoaded([FromBody] EquipmentTran equipmenttrans)
        {
            _btx.GetEquipmentTranManager().DecreaseEquipmentsLoaded(equipmenttrans);
        }

        [HttpPut("UpdateEquipmentsLoaded")]
        public void UpdateEquipmentsLoaded([FromBody] EquipmentTran equipmenttrans)
        {
            _btx.GetEquipmentTranManager().UpdateEquipmentsLoaded(equipmenttrans);
        }

        [HttpGet("GetLoadedList/{doc_no}")]
        public List<ArticleTracking> GetLoadedList(int doc_no)
        {
            return _btx.GetArticleTrackingManager().GetLoadedList(doc_no);
        }

    }
}
