/*
 * Serves the unloading side of manifests under V22/Api/Unloading/. It finds manifests for a route
 * and depot, checks manifest validity, reads unloading details and start records, lists unloaded
 * articles and users, and records unloaded equipment. As with the loading routes, each action
 * hands its route values or body straight to a manager from the inherited _btx.
 */
using EntityModel.Models;
using EntityModel.UiModel;
using Microsoft.AspNetCore.Mvc;
using V22WebAPi.Controllers;

namespace V23WebApi.Controllers
{
    [Route("V22/Api/Unloading/")]
    [ApiController]
    public class UnloadingController : RootApiController
    {
        [HttpGet("manifestUnloading/{route_code}/{depot_code}")]
        public List<Oxcmfste> ManifestListUnloading(string route_code, string depot_code)
        {
            return _btx.GetOxcmfsteManager().GetManifestByRegoNumberUnLoading(route_code, depot_code);
        }

        [HttpGet("GetUnloadingDetails/{man_no}")]
        public Manifestsummary GetUnloadingDetails(string man_no)
        {
            return _btx.GetOxccaCtdManager().GetUnloadingDetails(man_no);
        }

        [HttpGet("GetUnloadingStart/{doc_no}")]
        public Oxccactd GetUnloadingStart(int doc_no)
        {
            return _btx.GetOxccaCtdManager().GetUnloadingStart(doc_no);
        }

        /// <summary>
        /// Takes the same route and depot segments as ManifestListUnloading but calls
        /// CheckManValid; the result is a list, not a flag.
        /// </summary>
        [HttpGet("CheckManValid/{route_code}/{depot_code}")]
        public List<Oxcmfste> CheckManValid(string route_code, string depot_code)
        {
            return _btx.GetOxcmfsteManager().CheckManValid(route_code, depot_code);
        }

        [HttpGet("unloadarticle/{man_no}/{doc_no}")]
        public LoadingOrUnloadingJob UnloadArticlesList(string man_no, int doc_no)
        {
            return _btx.GetJobTrackingManager().GetUnloadArticlesByManNumber(man_no, doc_no);
        }

        [HttpGet("unloadedUsers/{doc_no}")]
        public List<ArticleTracking> UnLoadedUsersList(int doc_no)
        {
            return _btx.GetArticleTrackingManager().GetUnLoadedUsers(doc_no);
        }

        [HttpPut("AddEquipmentsUnLoaded")]
        public void AddEquipmentsUnLoaded([FromBody] EquipmentTran equipmenttrans)
        {
            _btx.GetEquipmentTranManager().AddEquipmentsUnLoaded(equipmenttrans);
        }

        /// <summary>
        /// Both equipment writes use PUT with an EquipmentTran body and return nothing, so the
        /// client receives the filter's success JSON.
        /// </summary>
        [HttpPut("BulkUnloading")]
        public void BulkUnloading([FromBody] EquipmentTran equipmenttrans)
        {
            _btx.GetEquipmentTranManager().BulkUnloading(equipmenttrans);
        }

        [HttpGet("GetUnLoadedList/{doc_no}")]
        public List<ArticleTracking> GetUnLoadedList(int doc_no)
        {
            return _btx.GetArticleTrackingManager().GetUnLoadedList(doc_no);
        }
    }
}
