namespace EntityModel.Models
{
    /// <summary>
    /// Health ping answer: the API assembly's version and build time.
    /// </summary>
    public class PingModel
    {
        public string buildnumber { get; set; }
        public string buildtime { get; set; }
        public string startTime { get; set; }
    }
}
