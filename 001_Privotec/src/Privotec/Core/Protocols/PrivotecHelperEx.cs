/*
 * Converts a DateTime to Unix seconds.
 */
using System;

namespace Privotec.Core.Protocols
{
    public static class PrivotecHelperEx
    {
        /// <summary>
        /// Seconds since 1970-01-01 00:00 UTC.
        /// </summary>
        public static long DateTimeToUnixTimeStamp(DateTime dateTime)
        {
            // ToUniversalTime treats an Unspecified kind as local time, so only a Utc kind passes
            // through unchanged.
            return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeSeconds();
        }
    }
}
