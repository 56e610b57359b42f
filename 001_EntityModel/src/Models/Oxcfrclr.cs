/*
 * Holds a code, a description and a type, all as strings.
 */
namespace EntityModel.Models
{
    public class Oxcfrclr
    {
        public string FcCode { get; set; }
        public string FcDesc { get; set; }
        public string FcType { get; set; }
    }
}
