/*
 * Names the theme brushes by string key, with each constant's value equal to its name.
 * TextRenderResult passes such a key, taken from a cell's ForegroundKey attribute, to
 * Theme.Brushes to pick the text brush.
 */
namespace Privotec.UI
{
    /// <summary>
    /// Resource keys of the theme brushes. Each value is the key of a brush in the theme dictionary.
    /// </summary>
    public static class BrushKeys
    {
        /// <summary>
        /// Changing a value here changes which theme brush every user of the constant gets, so each
        /// value must match a key under which the theme holds a brush.
        /// </summary>
        public const string BackgroundContainerDefault = "BackgroundContainerDefault";
        public const string BackgroundContent = "BackgroundContent";
        public const string BackgroundMainPlane = "BackgroundMainPlane";
        public const string BasicContentStoke = "BasicContentStoke";
        public const string Blue5 = "Blue5";
        public const string Blue6 = "Blue6";
        public const string Blue7 = "Blue7";
        public const string BorderInputDisabled = "BorderInputDisabled";
        public const string BorderSeparator = "BorderSeparator";
        /// <summary>
        /// Short keys such as these are used as they stand; each one selects whatever brush the
        /// theme holds under that exact string.
        /// </summary>
        public const string C1 = "C1";
        public const string C11 = "C11";
        public const string C2 = "C2";
        public const string C21 = "C21";
        public const string C3 = "C3";
        public const string C4 = "C4";
        public const string Cyan4 = "Cyan4";
        public const string Cyan6 = "Cyan6";
        public const string Cyan7 = "Cyan7";
        public const string DarkBlue6 = "DarkBlue6";
        public const string DarkBlue7 = "DarkBlue7";
        public const string DataFall = "DataFall";
        public const string DataFieldValue = "DataFieldValue";
        public const string DataRise = "DataRise";
        public const string DataUnchanged = "DataUnchanged";
        public const string F1 = "F1";
        public const string F2 = "F2";
        public const string F3 = "F3";
        public const string F4 = "F4";
        public const string F41 = "F41";
        public const string Gold6 = "Gold6";
        public const string Gold7 = "Gold7";
        public const string Gold8 = "Gold8";
        public const string Gray1 = "Gray1";
        public const string Gray3 = "Gray3";
        public const string Gray5 = "Gray5";
        public const string Gray6 = "Gray6";
        public const string Gray7 = "Gray7";
        public const string Gray8 = "Gray8";
        public const string Gray9 = "Gray9";
        public const string Green2 = "Green2";
        public const string Green3 = "Green3";
        public const string Green4 = "Green4";
        public const string Green5 = "Green5";
        public const string Green6 = "Green6";
        public const string Green7 = "Green7";
        public const string Green9 = "Green9";
        public const string Information = "Information";
        public const string L1 = "L1";
        public const string L2 = "L2";
        public const string L3 = "L3";
        public const string Orange6 = "Orange6";
        public const string Orange7 = "Orange7";
        public const string Pink6 = "Pink6";
        public const string Pink7 = "Pink7";
        public const string Purple6 = "Purple6";
        public const string Purple7 = "Purple7";
        public const string Red2 = "Red2";
        public const string Red3 = "Red3";
        public const string Red4 = "Red4";
        public const string Red5 = "Red5";
        public const string Red6 = "Red6";
        public const string Red7 = "Red7";
        public const string Red8 = "Red8";
        public const string Red9 = "Red9";
        public const string SecurityName = "SecurityName";
        public const string SelfSecurityName = "SelfSecurityName";
        public const string T2 = "T2";
        /// <summary>
        /// This is the default foreground of text cells: TextRenderResult uses it whenever a cell
        /// has no ForegroundKey attribute, and falls back to gray only if the theme gives null for
        /// it.
        /// </summary>
        public const string TextContentNormal = "TextContentNormal";
        public const string TextTitle = "TextTitle";
        public const string Transparent = "Transparent";
        public const string WhiteText = "WhiteText";
        public const string Yellow4 = "Yellow4";
        public const string Yellow6 = "Yellow6";
    }
}
