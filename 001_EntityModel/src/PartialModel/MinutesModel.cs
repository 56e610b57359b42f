/*
 * Holds one discussion item of meeting minutes: its number and topic.
 */
using NodaTime;

namespace EntityModel.PartialModel
{
    public class MinutesModel
    {
        public int DiscussionItem { get; set; }
        public string DiscussionTopic { get; set; }
    }
}
