using System.Collections.Generic;
using EntityModel.JsonModels;

namespace EntityModel.Models.PartialModel
{
    /// <summary>
    /// Services requested or completed on a task, in the shape the job payload lists them.
    /// </summary>
    public class ServiceTaskModel
    {
        public string reqMethod { get; set; }
        public int task { get; set; }
        public List<ReqService> services { get; set; }
        public long time { get; set; }
        public UserInfo userInfo { get; set; }
    }
}
