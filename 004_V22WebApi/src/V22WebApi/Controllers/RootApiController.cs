/*
 * Base class for the API controllers. It holds the _btx business context that derived actions call
 * into and, before each action, replaces it with one stored for the current request.
 */
using Business.Facade;
using BusinessTeir.Framework.Utils;
using EntityModel.PartialModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/")]
    [ApiController]
    public abstract class RootApiController : Controller
    {
        /// <summary>
        /// Default context used when the request carries none in HttpContext.Items, created anew
        /// with each controller instance.
        /// </summary>
        protected BusinessContext _btx = new BusinessContext(new SignedInUserPrivilege());

        public override void OnActionExecuting(ActionExecutingContext ctx)
        {
            base.OnActionExecuting(ctx);
            // Items is looked up by the exact key "BusinessContext". Whatever is stored there must
            // be a BusinessContext, or the cast throws InvalidCastException.
            if (this.HttpContext.Items["BusinessContext"] != null)
            {
                _btx = (BusinessContext)this.HttpContext.Items["BusinessContext"];
            }
        }
        /// <summary>
        /// Sends common success response json
        /// </summary>
        [HttpPatch]
        protected ApiActionResult SendSuccessResponse()
        {
            ApiActionResult result = new ApiActionResult();
            result.success = true;
            result.message = "";
            return result;
        }
    }
}
