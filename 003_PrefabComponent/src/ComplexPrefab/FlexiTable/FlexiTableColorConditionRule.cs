/*
 * Chooses a cell's foreground brush key from the value in ColumnId of the same row, so one
 * column's colour can follow another column's value. Scheme picks where the key comes from: the
 * row itself, a numeric comparison, or the display scheme's converter.
 */
using Privotec.Table.Core.ViewModels.Data;
using Privotec.UI;

namespace PrefabComponent.ComplexPrefab.FlexiTable
{
    /// <summary>
    /// Gives a cell the brush key its scheme picks from the value of the rule's column.
    /// </summary>
    public class FlexiTableColorConditionRule : FlexiTableConditionRule
    {
        public FlexiTableColorConditionRule(string columnId, ForegroundScheme scheme) : base(columnId)
        {
            Scheme = scheme;
        }

        public ForegroundScheme Scheme { get; }

        public override void Apply(CellData cell, RowData row)
        {
            // The value read is the one in ColumnId, not the value of the cell being coloured.
            var value = row.GetCellValue(ColumnId);
            var converter = ColorKeyConverter;
            // Custom keeps the cell's current key unless the row's "Foreground" cell is a string.
            // Plain and any unlisted scheme give the normal text key.
            cell.ForegroundKey = Scheme switch
            {
                ForegroundScheme.Custom => row.GetCellValue("Foreground") as string ?? cell.ForegroundKey,
                ForegroundScheme.RiseFallByZero => Compare(ToNumber(value), 0),
                ForegroundScheme.RiseFallByPreclose => Compare(ToNumber(value), ToNumber(row.GetCellValue("PreClose"))),
                ForegroundScheme.DisplayScheme => converter?.GetColor(GetSecurity(row), QuoteField, FieldFormat, FieldsData(value)) ?? BrushKeys.TextContentNormal,
                ForegroundScheme.Macro => converter?.GetSingleBrush("Macro") ?? BrushKeys.DataFieldValue,
                _ => BrushKeys.TextContentNormal,
            };
        }

        private static string Compare(double value, double baseValue)
        {
            // ToNumber gives NaN for null, "--" or text, which shows as unchanged.
            if (double.IsNaN(value) || double.IsNaN(baseValue))
            {
                return BrushKeys.DataUnchanged;
            }
            // A converter's key wins, and the plain comparison is used only without one: value 1.5
            // against a PreClose of 1.2 gives DataRise.
            return ColorKeyConverter?.GetCompareBaseBrush(value, baseValue)
                ?? (value > baseValue ? BrushKeys.DataRise : value < baseValue ? BrushKeys.DataFall : BrushKeys.DataUnchanged);
        }
    }
}
