/*
 * Five flat data classes with lowercase auto-properties and no behaviour or links between them:
 * service types, timed notes, requested services, available services and job types.
 */
namespace EntityModel.JsonModels
{
    public class ServiceType
    {
        public string code { get; set; }
        public string desc { get; set; }
    }

    public class Note
    {
        /// <summary>
        /// Stored as a bare long; this code does not fix the unit of the value.
        /// </summary>
        public long time { get; set; }
        public string user { get; set; }
        public string content { get; set; }
    }

    /// <summary>
    /// Unlike AvailService, serviceId and rate may be null here, and complete is a plain int rather
    /// than a bool.
    /// </summary>
    public class ReqService
    {
        public int instanceId { get; set; }
        public string code { get; set; }
        public string flag { get; set; }
        public decimal? rate { get; set; }
        public string completeComment { get; set; }
        public string comment { get; set; }
        public int? serviceId { get; set; }
        public int complete { get; set; }
        public string desc { get; set; }
    }

    public class AvailService
    {
        public string code { get; set; }
        public decimal? rate { get; set; }
        public int serviceId { get; set; }
        public string desc { get; set; }
    }

    public class JobType
    {
        public string code { get; set; }
        public string desc { get; set; }
    }
}
