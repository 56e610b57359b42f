/*
 * Plain data for one delay reason code: its description, a nullable double rate and nullable
 * decimal charge, and string flags and issue types.
 */
namespace EntityModel.Models
{
    public class Oxcdelay
    {
        public string DelayReasonCode { get; set; }
        public string DelayDesc { get; set; }
        public double? Rate { get; set; }
        public decimal? Basiccharge { get; set; }
        public string HideFromCust { get; set; }
        public string HideFromDriver { get; set; }
        public string MsgDespatch { get; set; }
        public string CustIssueType { get; set; }
        public string CustIssueSubtype { get; set; }
    }
}
