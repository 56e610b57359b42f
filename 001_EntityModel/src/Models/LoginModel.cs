namespace EntityModel.Models
{
    /// <summary>
    /// Sign-in request: the user's credentials and, from the mobile app, the device it comes from.
    /// </summary>
    public class LoginModel
    {
        public string username { get; set; }
        public string password { get; set; }
        public string deviceId { get; set; }
        public string reqClass { get; set; }
        public string reqMethod { get; set; }
        public bool initial { get; set; }
        public Device device { get; set; }
    }
}
