/*
 * Offers one read-only endpoint, V22/Api/fuellevy/list, which binds an OxrFlmcrListHelper from the
 * query string and returns the Oxrflmcr manager's list envelope unchanged.
 */
using DAOTeir.ListHelpers;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using System.Text.Json;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/fuellevy/")]
    [ApiController]
    public class FuelLevyController : RootApiController
    {
        [HttpGet("list")]
        public OxrflmcrListEnvelope CustomerList([FromQuery] OxrFlmcrListHelper listHelper)
        {
            var list = _btx.GetOxrflmcrManager().GetListEnvelope(listHelper);
            return list;
        }
    }
}
