/*
 * Binds a device request that names manifests by their integer numbers in man, with the time,
 * timezone, device, user and location fields shared by the other device requests.
 */
using System.Collections.Generic;

namespace EntityModel.PartialModel
{
    public class ManifestRequestModel
    {
        public string reqClass { get; set; }
        public string reqMethod { get; set; }
        public List<int> man { get; set; }
        public long time { get; set; }
        public string timezone { get; set; }
        public string deviceId { get; set; }
        public Models.UserInfo userInfo { get; set; }
        public Loc loc { get; set; }
    }
   
}
