/*
 * Authenticates users through three kinds of sign-in and serves account lookups under
 * V22/Api/Login/. Each sign-in action asks a new AuthManager for a token record by username and
 * password and answers with a failure response when none comes back. If the stored token string is
 * empty, it issues a new one. It then copies the record into AuthDetails inside a success
 * response. The depot and driver variants catch and log exceptions and then return null, while the
 * plain login lets exceptions propagate. The remaining actions forward to the Igxxusere manager.
 */
using BusinessTeir.BusinessObjects;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/Login/")]
    [ApiController]
    public class LoginController : RootApiController
    {

        /// <summary>
        /// Supplied by dependency injection through the constructor and used only by the depot and
        /// driver logins.
        /// </summary>
        private readonly ILogger<LoginController> _logger;
        public LoginController(ILogger<LoginController> logger)
        {
            _logger = logger;
        }


        [HttpPost]
        public LoginResponseModel Login([FromBody] LoginModel loginDetails)
        {
            // A null result counts as a credential mismatch and is answered with success false and
            // a message.
            var authToken = new AuthManager().GetAuthToken(loginDetails.username, loginDetails.password);
            if (authToken == null)
            {
                return new LoginResponseModel(false, "Invalid Username or Password.");
            }

            // The value from ResetAuthToken replaces the empty token before it is copied into the
            // response.
            if (string.IsNullOrEmpty(authToken.AuthToken))
            {
                authToken.AuthToken = new AuthManager().ResetAuthToken(authToken.UserId);
            }

            // Nullable flags default to false. IsDepotUser is numeric, so null or 0 gives false
            // and any other value, such as 1 or 2, gives true.
            var authDetails = new AuthDetails
            {
                userId = authToken.UserId,
                username = authToken.UserName,
                email = authToken.EmailAddress,
                authToken = authToken.AuthToken,
                isAccountManager = authToken.IsAccountManager ?? false,
                isVerticalManager = authToken.IsVerticalManager ?? false,
                isDepotUser = (authToken.IsDepotUser ?? 0) == 0 ? false : true,
                depotCode = authToken.DepotCode
            };



            return new LoginResponseModel(true, "", authDetails);
        }

        [HttpPost("DepotLogin")]
        public LoginResponseModel DepotLogin([FromBody] LoginModel loginDetails)
        {
            try
            {
                _logger.LogInformation($"Executing...");
                var authToken = new AuthManager().GetDepotLoginAuthToken(loginDetails.username, loginDetails.password);

                if (authToken == null)
                {
                    return new LoginResponseModel(false, "Invalid Username or Password OR Role.");
                }

                if (string.IsNullOrEmpty(authToken.AuthToken))
                {
                    authToken.AuthToken = new AuthManager().ResetAuthToken(authToken.UserId);
                }

                // Depot sign-in fills only name, e-mail, token and depot code, so userId and the
                // manager and depot flags keep their default values in the response.
                var authDetails = new AuthDetails
                {
                    username = authToken.UserName,
                    email = authToken.EmailAddress,
                    authToken = authToken.AuthToken,
                    depotCode = authToken.DepotCode
                };



                return new LoginResponseModel(true, "", authDetails);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Exception occured while executing GetPhotos - Message: {ex.Message}");
                _logger.LogError($"Exception occured while executing GetPhotos - StackTrace: {ex.StackTrace}");
            }

            // Reached only after a caught exception, so the client then gets a null body instead
            // of a failure message.
            return null;
        }



        [HttpPost("DriverLogin")]
        public LoginResponseModel DriverLogin([FromBody] LoginModel loginDetails)
        {
            try
            {
                _logger.LogInformation($"Executing...");
                // Same flow as DepotLogin but with the driver lookup. The failure text and the
                // partly filled AuthDetails are the same.
                var authToken = new AuthManager().GetDriverLoginAuthToken(loginDetails.username, loginDetails.password);

                if (authToken == null)
                {
                    return new LoginResponseModel(false, "Invalid Username or Password OR Role.");
                }

                if (string.IsNullOrEmpty(authToken.AuthToken))
                {
                    authToken.AuthToken = new AuthManager().ResetAuthToken(authToken.UserId);
                }

                var authDetails = new AuthDetails
                {
                    username = authToken.UserName,
                    email = authToken.EmailAddress,
                    authToken = authToken.AuthToken,
                    depotCode = authToken.DepotCode
                };



                return new LoginResponseModel(true, "", authDetails);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Exception occured while executing GetPhotos - Message: {ex.Message}");
                _logger.LogError($"Exception occured while executing GetPhotos - StackTrace: {ex.StackTrace}");
            }

            return null;
        }

        [HttpGet("SearchLogin/{username}/{emailAdd}")]
        public Igxxusere SearchLogin(string username, string emailAdd)
        {
            return _btx.GetIgxxusereManager().SearchLogin(username, emailAdd);
        }

        [HttpGet("SearchLoginByUsername/{username}")]
        public Igxxusere SearchLoginByUsername(string username)
        {
            return _btx.GetIgxxusereManager().SearchLoginByUsername(username);
        }

        [HttpGet("SearchLoginByEmail/{emailAdd}")]
        public Igxxusere SearchLoginByEmail(string emailAdd)
        {
            return _btx.GetIgxxusereManager().SearchLoginByEmail(emailAdd);
        }

        [HttpGet("GetOtp/{userID}")]
        public Igxxusere GetOtp(string userID)
        {
            return _btx.GetIgxxusereManager().GetOtp(userID);
        }

        /// <summary>
        /// A PUT whose whole Igxxusere body is handed to updatePwd. Which fields are read is left
        /// to the manager.
        /// </summary>
        [HttpPut("updatePwd")]
        public void updatePwd([FromBody] Igxxusere igxxusere)
        {
            _btx.GetIgxxusereManager().updatePwd(igxxusere);
        }
    }
}
