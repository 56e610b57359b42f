/*
 * Binds a batch SOG request from a device: scanned codes, photos with captions, signer and
 * signature data, a received-good flag with quantity and reason, and the sending device, user and
 * GPS location. PhotoList holds each image as a string with its type.
 */
using System.Collections.Generic;

namespace EntityModel.PartialModel
{
    public class BatchSOGModel
    {
        public List<PhotoList> photoList { get; set; }
        /// <summary>
        /// Each scan is a list of strings, so its layout is set by the sender, not by this model.
        /// </summary>
        public List<List<string>> scans { get; set; }

        public string reqClass { get; set; }
        public string reqMethod { get; set; }
        public bool receivedGood { get; set; }
        public int quantity { get; set; }
        public string signer { get; set; }
        public string fileName { get; set; }
        public string signature { get; set; }
        public string signatureType { get; set; }
        public string reason { get; set; }
        /// <summary>
        /// time is a long and timezone is separate text; this model converts neither.
        /// </summary>
        public long time { get; set; }
        public string timezone { get; set; }
        public string deviceId { get; set; }
        public Models.UserInfo userInfo { get; set; }
        public Loc loc { get; set; }
    }
    public class PhotoList
    {
        public string message { get; set; }
        public string image { get; set; }
        public string imageType { get; set; }
    }
}
