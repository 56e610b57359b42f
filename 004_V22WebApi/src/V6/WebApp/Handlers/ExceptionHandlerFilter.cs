/*
 * Declares an exception filter with no overrides, so base behavior applies unchanged.
 */
using Microsoft.AspNetCore.Mvc.Filters;

namespace V6.WebApp.Handlers
{
    public class ExceptionHandlerFilter : ExceptionFilterAttribute
    {
    }
}
