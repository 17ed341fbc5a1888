using System;
using System.Text;

namespace Privotec.Core.Protocols
{
    /// <summary>
    /// Text and time helpers of the protocol layer.
    /// </summary>
    public static class PrivotecHelper
    {
        private static readonly Lazy<Encoding> _gbk = new Lazy<Encoding>(() =>
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding("GBK");
        });

        public static Encoding GbkEncoding => _gbk.Value;

        /// <summary>
        /// Unix seconds to local time.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).LocalDateTime;
        }

        /// <summary>
        /// Unix seconds to the wall time of a market: timeZone is the offset in seconds west of
        /// UTC (-28800 is UTC+8), one hour is added in daylight saving.
        /// </summary>
        public static DateTime ToDateTime(long unixTimeStamp, int timeZone, bool isDayLight)
        {
            var utc = DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).UtcDateTime;
            return utc.AddSeconds(-timeZone).AddHours(isDayLight ? 1 : 0);
        }
    }
}
