using System;
using System.Runtime.InteropServices;
using System.Text.Json;
using Privotec.Core;

namespace UIPrefabApp.Widget
{
    /// <summary>
    /// Reads the host's stock change, UTF-8 JSON {"market","code"} (StockInfo); the market is a
    /// name or an old id.
    /// </summary>
    internal static class StockChangeReader
    {
        public static Security Read(IntPtr stock, int length)
        {
            return stock == IntPtr.Zero || length <= 0 ? Security.BadSecurity : Parse(Marshal.PtrToStringUTF8(stock, length));
        }

        /// <summary>
        /// BadSecurity for empty or malformed JSON or a missing market or code.
        /// </summary>
        public static Security Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return Security.BadSecurity;
            }
            try
            {
                var info = JsonSerializer.Deserialize<StockInfo>(json);
                return info == null || string.IsNullOrEmpty(info.Code) ? Security.BadSecurity : new Security(Market.Parse(info.Market), info.Code);
            }
            catch (JsonException)
            {
                return Security.BadSecurity;
            }
        }
    }
}
