/*
 * Fills in a ConvertTimeArg step by step through fluent extension methods. From and To copy a
 * Security's time zone and daylight flag from the shared PublicDictionary.instance into the source
 * or destination fields, while FromUTC and ToUTC set the matching pair to offset 0 with daylight
 * off. Each method writes only its own pair of fields and returns args, so a source setter and a
 * destination setter can be chained in either order, e.g. args.From(security).ToUTC().
 */
using System;

namespace Privotec.Core {

    /// <summary>
    /// 时区转换构建器扩展方法，用于处理不同品种之间时间转换时的流程化构建
    /// </summary>
    public static class ConvertTimeArgBuilder {
        /// <summary>
        /// 设置源时区
        /// </summary>
        /// <param name="args">时间转换子</param>
        /// <param name="security">Security</param>
        /// <returns>时间转换子</returns>
        public static ConvertTimeArg From(this ConvertTimeArg args, Security security) {
            // A Security with no stored offset gets the fallback -28800 from get_time_zone, not 0,
            // so it is not treated as UTC.
            args.TimeZone = PublicDictionary.instance.get_time_zone(security);
            args.IsDayLight = PublicDictionary.instance.get_time_daylights(security);
            return args;
        }

        /// <summary>
        /// 设置目的时区
        /// </summary>
        /// <param name="args">时间转换子</param>
        /// <param name="security">Security</param>
        /// <returns>时间转换子</returns>
        public static ConvertTimeArg To(this ConvertTimeArg args, Security security) {
            args.TimeZoneConvert = PublicDictionary.instance.get_time_zone(security);
            args.IsDayLightConvert = PublicDictionary.instance.get_time_daylights(security);
            return args;
        }

        /// <summary>
        /// 设置参数源时区为UTC
        /// </summary>
        /// <param name="args">时间转换子</param>
        /// <returns>时间转换子</returns>
        public static ConvertTimeArg FromUTC(this ConvertTimeArg args) {
            args.TimeZone = 0;
            args.IsDayLight = false;
            return args;
        }

        /// <summary>
        /// 设置参数目的时区为UTC
        /// </summary>
        /// <param name="args">时间转换子</param>
        /// <returns>时间转换子</returns>
        public static ConvertTimeArg ToUTC(this ConvertTimeArg args) {
            args.TimeZoneConvert = 0;
            args.IsDayLightConvert = false;
            return args;
        }
    }
}
