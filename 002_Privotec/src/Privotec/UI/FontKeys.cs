namespace Privotec.UI
{
    /// <summary>
    /// Resource keys of the theme font sizes and weight.
    /// </summary>
    public static class FontKeys
    {
        public const string FontWeight = "FontWeight";
        public const string Normal = "FontSize.Normal";
        public const string Smaller = "FontSize.Smaller";
        public const string Smallest = "FontSize.Smallest";
    }
}
