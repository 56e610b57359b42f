/*
 * Builds the response envelope: MobileAppDataRoot wraps a TaskEnvelope of tasks, manifests and
 * jobs with a new Chat and a result code of 0. TaskEnvelope's constructor creates all three lists
 * empty, so callers can add to them at once and they serialize as empty arrays rather than null.
 */
using System.Collections.Generic;

namespace EntityModel.JsonModels
{
    public class Chat
    {
        public int pageCount { get; set; }
        public int pageNo { get; set; }
        public int pageStart { get; set; }
        public int pageSize { get; set; }
        public int rowCount { get; set; }
        public List<object> message { get; set; }
    }
    public class TaskEnvelope
    {
        public TaskEnvelope()
        {
            task = new List<Task2>();
            man = new List<Manifest>();
            job = new List<Job>();
        }
        public List<Task2> task { get; set; }
        public int resultCode { get; set; }
        public int newMessage { get; set; }
        public List<Manifest> man { get; set; }
        public List<Job> job { get; set; }
    }
    public class MobileAppDataRoot
    {
        public MobileAppDataRoot(TaskEnvelope task)
        {
            this.task = task;
            // A new Chat has every paging counter at 0 and a null message list.
            this.chat = new Chat();
            this.resultCode = 0;
        }
        public TaskEnvelope task { get; set; }
        public Chat chat { get; set; }
        public int resultCode { get; set; }
    }
}
