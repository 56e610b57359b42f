/*
 * Holds a shared scroll amount and gives the current UTC time as whole milliseconds since the Unix
 * epoch, as a string.
 */
using System;

namespace BusinessTeir.BTO.Utility
{
    public class SystemUtils
    {
        public static int SCROLL_AMOUNT = 20;

        public static string GetCurrentMillis()
        {
            var dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return ((long)(DateTime.UtcNow - dt).TotalMilliseconds).ToString();
        }
    }
}
