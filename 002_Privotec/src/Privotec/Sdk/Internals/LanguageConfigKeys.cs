namespace Privotec.Sdk.Internals
{
    /// <summary>
    /// 语言的配置信息
    /// </summary>
    public sealed class LanguageConfigKeys
    {
        /// <summary>
        /// 语言ID
        /// </summary>
        public static string LanguageId { get; } = "LanguageId";

        /// <summary>
        /// 基本字体大小
        /// </summary>
        public static string BaseFontSize { get; } = "BaseFontSize";

        /// <summary>
        /// 渲染方式
        /// </summary>
        public static string FontWeight { get; } = "FontWeight";
    }
}
