using System.ComponentModel;

namespace Privotec.UI
{
    /// <summary>
    /// Languages of the UI. The description is the culture name; the lowercased name is the
    /// folder of the language files.
    /// </summary>
    public enum LanguageType
    {
        [Description("zh-CN")]
        zh_CN,
        [Description("zh-TW")]
        zh_TW,
        [Description("en-US")]
        en_US
    }
}
