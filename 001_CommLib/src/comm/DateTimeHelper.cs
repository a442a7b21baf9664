using System;

namespace CommLib.comm
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// The current time in milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static long CurrentNowTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
