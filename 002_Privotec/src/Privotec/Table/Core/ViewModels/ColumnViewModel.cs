using System.Collections.Generic;
using Privotec.Table.Core.ContentProviders;
using Privotec.Table.Core.Table.DataBase.Conditions;

namespace Privotec.Table.Core.ViewModels
{
    /// <summary>
    /// One column of a table: the cell key it shows, its header, width, sort flag, alignment,
    /// rules and, where a panel gives one, the content provider that builds its cells.
    /// </summary>
    public class ColumnViewModel
    {
        public ColumnViewModel(string columnId, string header)
        {
            ColumnId = columnId;
            Header = header;
        }

        public string ColumnId { get; }

        public string Header { get; set; }

        public double Width { get; set; } = 80;

        public double MaxWidth { get; set; } = double.PositiveInfinity;

        public bool IsSortable { get; set; } = true;

        /// <summary>
        /// A System.Windows.TextAlignment value, kept as int so the column needs no WPF type.
        /// Default 0 is Left.
        /// </summary>
        public int Alignment { get; set; }

        public double CellFontSize { get; set; } = 12;

        /// <summary>
        /// Horizontal margin of the cell text, in pixels on each side.
        /// </summary>
        public double CellTextMargin { get; set; } = 4;

        public List<IConditionRule> Rules { get; } = new List<IConditionRule>();

        /// <summary>
        /// Builds the cell content; null means the plain text cell of the column's rules.
        /// </summary>
        public TextContentProvider ContentProvider { get; set; }
    }
}
