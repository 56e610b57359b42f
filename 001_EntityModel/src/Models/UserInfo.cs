namespace EntityModel.Models
{
    /// <summary>
    /// The signed-in app user that each mobile request carries.
    /// </summary>
    public class UserInfo
    {
        public string userId { get; set; }
        public int carrierId { get; set; }
        public string driver { get; set; }
    }
}
