using EntityModel.PartialModel;

namespace EntityModel.Models
{
    /// <summary>
    /// Sign-in answer: the success flag and message, and on success the signed-in user's details.
    /// </summary>
    public class LoginResponseModel : ApiActionResult
    {
        public AuthDetails authDetails { get; set; }

        public LoginResponseModel(bool success, string message)
        {
            this.success = success;
            this.message = message;
        }

        public LoginResponseModel(bool success, string message, AuthDetails authDetails) : this(success, message)
        {
            this.authDetails = authDetails;
        }
    }
}
