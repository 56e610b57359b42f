/*
 * Offers one read-only endpoint, V22/Api/Quotes/list, which returns the Oxcconne manager's list
 * envelope for an OxcconneListHelper bound from the query string.
 */
using DAOTeir.ListHelpers;
using DAOTeir.ListEnvelopes;
using Microsoft.AspNetCore.Mvc;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/Quotes/")]
    [ApiController]
    public class QuotesController : RootApiController
    {
        [HttpGet("list")]
        public OxcconneListEnvelope CustomerList([FromQuery] OxcconneListHelper listHelper)
        {
            var list = _btx.GetOxcconneManager().GetListEnvelope(listHelper);
            return list;
        }
    }
}
