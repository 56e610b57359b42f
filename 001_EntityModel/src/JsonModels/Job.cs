/*
 * Describes one job as it appears in the JSON payload that TaskEnvelope carries: service and job
 * type, sender and receiver, requested and available services, tracking items, pallet data and
 * notes, plus pickup and delivery time windows. It is a plain data holder with no logic, and its
 * lowercase property names are the keys it serializes under unless a naming policy changes them.
 */
using System.Collections.Generic;

namespace EntityModel.JsonModels
{
    public class Job
    {
        public ServiceType serviceType { get; set; }
        public string refNo { get; set; }
        public bool dg { get; set; }

        public System.Collections.Generic.List<Note> notes { get; set; }

        /// <summary>
        /// Elements are typed as object, so any JSON shape passes through unchecked; fileList works
        /// the same way.
        /// </summary>
        public System.Collections.Generic.List<object> eventList { get; set; }

        public bool pickupRequired { get; set; }
        public string description { get; set; }
        public string customerCode { get; set; }

        public System.Collections.Generic.List<ReqService> reqServices { get; set; }

        public System.Collections.Generic.List<AvailService> availServices { get; set; }

        public string manNo { get; set; }
        public bool returnToDepot { get; set; }
        public JobType jobType { get; set; }
        public bool deliveryRequired { get; set; }

        public System.Collections.Generic.List<object> fileList { get; set; }

        public PalletData palletData { get; set; }

        public System.Collections.Generic.List<TrackingItem> trackingItems { get; set; }

        public Receiver receiver { get; set; }
        public bool isFutile { get; set; }
        /// <summary>
        /// Nullable, so a job with no document number serializes as null rather than 0; stage
        /// follows the same rule.
        /// </summary>
        public int? docNo { get; set; }
        public string customerName { get; set; }
        public string containerNumber { get; set; }

        public int? stage { get; set; }

        public Sender sender { get; set; }
        /// <summary>
        /// Times are plain strings, so this model does no parsing or time-zone conversion; each
        /// ...To field pairs with the field of the same stem.
        /// </summary>
        public string deliveryTime { get; set; }
        public string pickupTime { get; set; }
        public string deliveryTimeTo { get; set; }
        public string pickupTimeTo { get; set; }
    }
}
