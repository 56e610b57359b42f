/*
 * Plain holder of a signed-in user's identity, depot code and role flags, with auto-properties
 * that default to null or false.
 */
namespace BusinessTeir.Framework.Utils
{
    /// <summary>
    /// <p>Title: SignedInUserPrivilege</p>
    /// <p>Description: DTO class for the SEC_USER and EMP_POSITION table</p>
    /// </summary>
    public class SignedInUserPrivilege
    {
        public string userId { get; set; }

        public string username { get; set; }

        public string email { get; set; }

        public string personName { get; set; }

        public string depotCode { get; set; }

        public bool isAccountManager { get; set; }

        public bool isVerticalManager { get; set; }

        public bool isDepotUser { get; set; }

        public bool isUser { get; set; }

        /// <summary>
        /// Leaves every property at its default, so callers fill values through setters or object
        /// initializers.
        /// </summary>
        public SignedInUserPrivilege()
        {

        }
    }
}
