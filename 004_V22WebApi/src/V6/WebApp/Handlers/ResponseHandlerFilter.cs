/*
 * Registered globally in Program, this filter runs after each action and replaces a null or empty
 * result with a JSON body holding success true and an empty message, so void endpoints still
 * return a body. Responses with status 302 are left as they are.
 */
using Microsoft.AspNetCore.Http.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Newtonsoft.Json.Linq;

namespace V6.WebApp.Handlers
{
    public class ResponseHandlerFilter : ActionFilterAttribute
    {
        public override void OnActionExecuted(ActionExecutedContext context)
        {
            if (context.HttpContext.Response == null)
                throw context.Exception;

            if (context.HttpContext.Response.StatusCode != 302 && (context.Result == null || context.Result.ToString() == null || context.Result is EmptyResult))
            {

                var result = new JObject();
                result.Add("success", true);
                result.Add("message", "");

                var json = result.ToString();
                context.Result = new ContentResult { Content = json, ContentType = "application/json" };

                base.OnActionExecuted(context);
            }
        }
    }
}
