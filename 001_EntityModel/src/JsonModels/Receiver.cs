/*
 * Plain address and contact fields for a receiving party, all strings with no validation; it
 * mirrors Sender field for field.
 */
namespace EntityModel.JsonModels
{
    public class Receiver
    {
        public string address { get; set; }
        public string postcode { get; set; }
        public string suburb { get; set; }
        public string state { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string contact { get; set; }
    }
}
