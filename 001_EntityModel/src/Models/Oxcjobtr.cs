/*
 * Pairs a job type code with its description, both as strings.
 */
namespace EntityModel.Models
{
    public class Oxcjobtr
    {
        public string JobType { get; set; }
        public string Description { get; set; }
    }
}
