using System.Collections.Generic;

namespace EntityModel.Models.PartialModel
{
    /// <summary>
    /// Task action request from the app for one or more tasks; time is the device time in
    /// milliseconds since 1970 UTC.
    /// </summary>
    public class TaskModel
    {
        public string reqClass { get; set; }
        public string reqMethod { get; set; }
        public List<int> task { get; set; }
        public long time { get; set; }
        public string timezone { get; set; }
        public string deviceId { get; set; }
        public UserInfo userInfo { get; set; }
    }
}
