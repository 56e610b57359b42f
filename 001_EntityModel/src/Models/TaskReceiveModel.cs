namespace EntityModel.Models
{
    /// <summary>
    /// Request for the tasks of the app user's carrier.
    /// </summary>
    public class TaskReceiveModel
    {
        public UserInfo userInfo { get; set; }
    }
}
