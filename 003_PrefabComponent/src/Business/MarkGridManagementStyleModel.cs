/*
 * Settings object describing the look of the mark management grid, with the same group of width,
 * header text, header resource key, resize flag and header visibility for each of the five
 * columns: check, text, color, number and visibility button. All members are plain auto-properties
 * with no change notification, so this class does not announce changes made after a consumer has
 * read them. Widths are held as strings and default to empty.
 */
namespace PrefabComponent.Business
{
    /// <summary>标注网格管理ViewModel</summary>
    public partial class MarkGridManagementStyleModel
    {
        public string CheckColumnWidth { get; set; } = string.Empty;
        public string CheckColumnHeader { get; set; } = string.Empty;
        public string CheckColumnColumnHeaderKey { get; set; } = string.Empty;
        public bool IsCheckColumnCanResize { get; set; } = false;
        public bool IsCheckColumnHeaderVisible { get; set; } = false;

        public string TextColumnHeader { get; set; } = string.Empty;
        /// <summary>
        /// This is the only header text with a non-empty default; the others start as empty
        /// strings.
        /// </summary>
        public string FieldNameColumnHeader { get; set; } = "名称";
        public string TextColumnWidth { get; set; } = string.Empty;
        public string TextColumnColumnHeaderKey { get; set; } = string.Empty;
        public bool IsTextColumnCanResize { get; set; } = false;
        public bool IsTextColumnHeaderVisible { get; set; } = false;

        public string ColorColumnWidth { get; set; } = string.Empty;
        public string ColorColumnHeader { get; set; } = string.Empty;
        public string ColorColumnColumnHeaderKey { get; set; } = string.Empty;
        public bool IsColorColumnCanResize { get; set; } = false;
        /// <summary>
        /// Header visibility defaults to true for the color, number and visibility-button columns
        /// and to false for the check and text columns.
        /// </summary>
        public bool IsColorColumnHeaderVisible { get; set; } = true;

        public string NumberColumnWidth { get; set; } = string.Empty ;
        public string NumberColumnHeader { get; set; } = string.Empty;
        public string NumberColumnColumnHeaderKey { get; set; } = string.Empty;
        public bool IsNumberColumnCanResize { get; set; } = false;
        public bool IsNumberColumnHeaderVisible { get; set; } = true;

        public string VisBtnColumnWidth { get; set; } = string.Empty;
        public string VisBtnColumnHeader { get; set; } = string.Empty;
        public string VisBtnTextboxColumnNameColumnHeaderKey { get; set; } = string.Empty;
        public bool IsVisBtnColumnCanResize { get; set; } = false;
        public bool IsVisBtnColumnHeaderVisible { get; set; } = true;

    }
}
