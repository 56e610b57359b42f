/*
 * Lists manifests for the driver named in the path V22/Api/Manifest/manifest/{driver}, returning
 * the manager's list unchanged.
 */
using EntityModel.Models;
using EntityModel.UiModel;
using Microsoft.AspNetCore.Mvc;
using V22WebAPi.Controllers;

namespace V23WebApi.Controllers
{
    [Route("V22/Api/Manifest/")]
    [ApiController]
    public class ManifestController : RootApiController
    {
        [HttpGet("manifest/{driver}")]
        public List<Oxcmfste> ManifestList(string driver)
        {
            return _btx.GetOxcmfsteManager().GetManifestByDriver(driver);
        }
    }
}
