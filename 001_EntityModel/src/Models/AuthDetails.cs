namespace EntityModel.Models
{
    /// <summary>
    /// The signed-in user's token and flags, sent back on sign-in.
    /// </summary>
    public class AuthDetails
    {
        public string userId { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string authToken { get; set; }
        public string depotCode { get; set; }
        public bool isAccountManager { get; set; }
        public bool isVerticalManager { get; set; }
        public bool isDepotUser { get; set; }
    }
}
