/*
 * Reports whether an API action succeeded, with a message for the caller.
 */
using NodaTime;

namespace EntityModel.PartialModel
{
    public class ApiActionResult
    {
        public bool success { get; set; }
        public string message { get; set; }
    }
}
