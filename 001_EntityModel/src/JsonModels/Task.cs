/*
 * Two data classes with no behaviour: Task2 combines one task's own fields with resultCode,
 * newMessage and lists named task, man and job, and Manifest carries a document's header fields
 * with a list of integer task ids. Several values are typed object, so whatever a reader places
 * there is kept without conversion.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityModel.JsonModels
{
    public class Task2
    {
        public decimal[] loc { get; set; }
        /// <summary>
        /// Typed object, like estimatedStart and estimatedFinish, so no date or time type is
        /// imposed on it.
        /// </summary>
        public object taskPlanTime { get; set; }
        public bool dg { get; set; }
        public string jobRefNo { get; set; }
        public string type { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword ref be used as the property name; seen through
        /// reflection the name is ref.
        /// </summary>
        public string @ref { get; set; }
        public int id { get; set; }
        public string state { get; set; }
        public string containerId { get; set; }
        public int? manDocNo { get; set; }
        public int? routeSequence { get; set; }
        public List<object> fileList { get; set; }
        public string wip { get; set; }
        public object estimatedStart { get; set; }
        public int? jobDocNo { get; set; }
        public string address { get; set; }
        public string postcode { get; set; }
        public int? stage { get; set; }
        public object estimatedFinish { get; set; }
        public string suburb { get; set; }
        public string manRefNo { get; set; }
        public string deliveryTime { get; set; }
        public string pickupTime { get; set; }
        public string name { get; set; }
        public string contact_phone { get; set; }
        public string contact_name { get; set; }
        public string deliveryTimeTo { get; set; }
        public string pickupTimeTo { get; set; }
        /// <summary>
        /// Typed as the framework's Task through its fully qualified name.
        /// </summary>
        public List<System.Threading.Tasks.Task> task { get; set; }
        public int resultCode { get; set; }
        public int newMessage { get; set; }
        public List<Manifest> man { get; set; }
        public List<Job> job { get; set; }
    }

    public class Manifest
    {
        public object date { get; set; }
        public List<int> taskIdList { get; set; }
        public string refNo { get; set; }
        public int? stage { get; set; }
        public string from { get; set; }
        public string to { get; set; }
        public int? docNo { get; set; }
        public string type { get; set; }
        public List<object> fileList { get; set; }
    }
}
