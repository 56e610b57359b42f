/*
 * Holds one consignment's reference, customer and delivery address together with the articles it
 * contains; LoadingOrUnloadingJob gathers these article lists across its consignments.
 */
using System.Collections.Generic;

namespace EntityModel.UiModel
{
    public class Consignment
    {
        public long consignmentId { get; set; }
        public string refNumber { get; set; }
        public string customerName { get; set; }
        public string receiverName { get; set; }
        public string deliverToAddress { get; set; }
        public string deliverToSuburb { get; set; }
        public string deliverToState { get; set; }
        public string deliverToPostcode { get; set; }
        /// <summary>
        /// Not null after construction, since the constructor assigns an empty list; this matters
        /// because LoadingOrUnloadingJob.articles passes it to AddRange, which throws on null.
        /// </summary>
        public List<ConsignmentArticle> articles { get; set; }

        /// <summary>
        /// Copies each argument into the matching property and starts with no articles; callers add
        /// articles afterwards.
        /// </summary>
        public Consignment(long consignmentId, string refNumber, string customerName, string receiverName,
            string deliverToAddress, string deliverToSuburb, string deliverToState, string deliverToPostcode)
        {
            this.consignmentId = consignmentId;
            this.refNumber = refNumber;
            this.customerName = customerName;
            this.receiverName = receiverName;
            this.deliverToAddress = deliverToAddress;
            this.deliverToSuburb = deliverToSuburb;
            this.deliverToState = deliverToState;
            this.deliverToPostcode = deliverToPostcode;
            articles = new List<ConsignmentArticle>();
        }
    }
}
