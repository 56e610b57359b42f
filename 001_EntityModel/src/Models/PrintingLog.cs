/*
 * Holds one log entry's message, stack trace text, optional local time, path and line number;
 * LineNo defaults to 0 when unset.
 */
using NodaTime;

namespace EntityModel.Models
{
    public class PrintingLog
    {
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public LocalDateTime? Time { get; set; }
        public string Path { get; set; }
        public int LineNo { get; set; }
    }
}
