using System;
using Privotec.Core.Protocols;

namespace Privotec.Core.Extension
{
    /// <summary>
    /// Conversions of the host's time values.
    /// </summary>
    public static class TimeExtension
    {
        /// <summary>
        /// A host time in Unix seconds to the number yyyyMMddHHmm of local time, the form the
        /// session strings keep.
        /// </summary>
        public static long FromGarvitiaTimeWithLong(this long value)
        {
            return long.Parse(PrivotecHelper.UnixTimeStampToDateTime(value).ToString("yyyyMMddHHmm"));
        }
    }
}
