/*
 * Holds one action item row: its number and who, what, when and status as plain text.
 */
using NodaTime;

namespace EntityModel.PartialModel
{
    public class ActionItemModel
    {
        public int Item { get; set; }
        public string Who { get; set; }
        public string What { get; set; }
        public string When { get; set; }
        public string Status { get; set; }
    }
}
