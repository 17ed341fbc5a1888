/*
 * Holds process-wide title bar style settings as static fields that any caller can change.
 * Assigning TitleBarFontName first pushes a new FontFamily to the theme's Fonts and only then
 * stores the name, so the name stays unchanged if that step throws.
 */
#region

using System.Windows;
using Privotec.UI;
using static Privotec.UI.Theme;
using FontFamily = System.Windows.Media.FontFamily;

#endregion

namespace PrefabComponent.Util.Style;

public static class UIStyleHelper
{
    /// <summary>
    /// The initial value is assigned directly, so Fonts.SetFontFamily runs only when the property
    /// is set.
    /// </summary>
    private static string _titleBarFontName = "微软雅黑";
    public static bool TitleBarBorder = false;
    public static bool TitleBarBold = false;
    public static string TitleBarTextColor = BrushKeys.C2;
    public static double TitleBarHeight = 25;
    public static double TitleBarFontSize = 12;

    public static string TitleBarFontName
    {
        get => _titleBarFontName;
        set => SetTitleBarFontName(value);
    }

    private static void SetTitleBarFontName(string fontName)
    {
        var fontFamily = new FontFamily(fontName);
        Fonts.SetFontFamily(fontFamily);
        _titleBarFontName = fontName;
    }
}
