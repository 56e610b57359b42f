/*
 * Binds a depot scan request: load type, depot and scanned codes as lists of strings, with the
 * time, timezone, device, user and location fields the other device requests use.
 */
using System.Collections.Generic;

namespace EntityModel.PartialModel
{
    public class DepotScanModel
    {
        public string reqClass { get; set; }
        public string reqMethod { get; set; }
        public string loadType { get; set; }
        public string depot { get; set; }
        public List<List<string>> scans { get; set; }
        public long time { get; set; }
        public string timezone { get; set; }
        public string deviceId { get; set; }
        public Models.UserInfo userInfo { get; set; }
        public Loc loc { get; set; }
    }
}
