using Privotec.Core;
using Privotec.Core.Interfaces;
using System;

namespace Privotec.Sdk
{
    /// <summary>
    /// 板块股票转换扩展方法
    /// </summary>
    static class BlockStockBase64Extention
    {
        #region Garvitia64
        /// <summary>
        /// 从hexin base64转换为明码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string FromGarvitiaBase64Code(this string value)
        {
            // Null and empty input both give an empty string without decoding.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // Malformed Base64 or undecodable bytes give an empty string instead of an exception,
            // so callers cannot tell failure from empty input.
            try
            {
                var bytes = Convert.FromBase64String(value);
                // Bytes are read as GBK so that Chinese sector names round-trip with
                // ToGarvitiaBase64Code.
                return Core.Protocols.PrivotecHelper.GbkEncoding.GetString(bytes);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 将名码转为hexin base64标准码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToGarvitiaBase64Code(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }


            // Encodes the GBK bytes with standard Base64, the inverse of FromGarvitiaBase64Code.
            return Convert.ToBase64String(Core.Protocols.PrivotecHelper.GbkEncoding.GetBytes(value));
        }

        /// <summary>
        /// 私有字符串base64编码，主要用于板块由于数据协议重用字符串"基本"的"基"和"本"字符，所以
        /// 采用私有字符串编码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[]? ToSpecialGarvitiaBase64Bytes(this string value)
        {
            // Returns null, not an empty array, for null or empty names.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            var bytes = Core.Protocols.PrivotecHelper.GbkEncoding.GetBytes(value.ToCharArray());
            // Uses the private YinDi Base64 alphabet rather than the standard one.
            var encodeedString = AppAbilityControler.Base64.Encode(Base64Type.YinDi, bytes);
            // The encoded text is turned back into GBK bytes, as the protocol carries it as raw
            // bytes.
            return Core.Protocols.PrivotecHelper.GbkEncoding.GetBytes(encodeedString);
        }
        #endregion
    }
}
