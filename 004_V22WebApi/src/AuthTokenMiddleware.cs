using BusinessTeir.BusinessObjects;
using BusinessTeir.Framework.Utils;
using Business.Facade;
using Microsoft.Extensions.Primitives;

/// <summary>
/// Rejects requests that lack a matching AuthToken, except guest paths and OPTIONS preflight. For
/// accepted requests it stores a BusinessContext in HttpContext.Items for the rest of the pipeline.
/// </summary>
public class AuthTokenMiddleware
{
    private readonly RequestDelegate _next;

    private const string AUTHTOKEN = "AuthToken";

    /// <summary>
    /// Matched with StartsWithSegments, ignoring case, so "/v22/api/login/x" is anonymous too while
    /// "/V22/Api/LoginX" is not.
    /// </summary>
    private List<string> _guestAccessPaths = new List<string>()
    {
        "/V22/Api/Login",
        "/V22/Api/ping",
        "/V22/Api/auth/token",
        "/V22/Api/auth/refresh",
    };
    public AuthTokenMiddleware(RequestDelegate next)
    {
        _next = next;
    }

    public async Task InvokeAsync(HttpContext context)
    {
        // guest paths and preflight requests are allowed anonymous access
        if (context.Request != null
            && !(context.Request.Path != null
                 && _guestAccessPaths.Any(p => context.Request.Path.StartsWithSegments(p, StringComparison.OrdinalIgnoreCase)))
            && !context.Request.Method.Equals("OPTIONS"))
        {
            // The header is read only when the query string has no token, so a query token is used
            // whenever present and this stays default.
            StringValues authToken = default;
            var userManager = new AuthManager();

            // grab the token from query string
            var token = context.Request.Query[AUTHTOKEN].ToString();

            // if query string didn't contain the token default to using the header
            if (string.IsNullOrEmpty(token) && !context.Request.Headers.TryGetValue(AUTHTOKEN, out authToken))
            {
                // send a 401 if the header doesn't include an API key
                context.Response.StatusCode = 401;
                // The pipeline stops here and _next is never called.
                await context.Response.WriteAsync("Api Key was not provided ");
                return;
            }

            // if authToken is not empty then it takes priority over query string
            if (!string.IsNullOrEmpty(authToken))
                token = authToken;

            //validate authToken
            var user = userManager.GetByAuthToken(token);

            // Any token the lookup does not match also ends with a 401 and no call to _next.
            if (user == null)
            {
                // otherwise send the 401
                context.Response.StatusCode = 401;
                await context.Response.WriteAsync("Unauthorized client");
                return;
            }
            else
            {
                // Null flags count as false, and isDepotUser is true for any nonzero value, e.g.
                // null or 0 gives false and 2 gives true.
                var userPrivilege = new SignedInUserPrivilege()
                {
                    userId = user.UserId,
                    username = user.UserName,
                    email = user.EmailAddress,
                    depotCode = user.DepotCode,

                    isAccountManager = user.IsAccountManager ?? false,
                    isVerticalManager =user.IsVerticalManager ??  false,
                    isDepotUser = (user.IsDepotUser ?? 0) == 0 ? false : true,
                };

                // Items.Add throws if "BusinessContext" is already present for this request.
                context.Items.Add("BusinessContext", new BusinessContext(userPrivilege));
            }
        }
        // Reached by anonymous and authenticated requests alike.
        await _next(context);
    }
}
