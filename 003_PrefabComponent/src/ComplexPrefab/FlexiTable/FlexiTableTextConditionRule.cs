using System;
using Privotec.Core;
using Privotec.Table.Core.ViewModels.Data;

namespace PrefabComponent.ComplexPrefab.FlexiTable
{
    /// <summary>
    /// Gives a cell the text its scheme makes of the value of the rule's column. Values that are
    /// not numbers (such as "--") keep their text in the number schemes.
    /// </summary>
    public class FlexiTableTextConditionRule : FlexiTableConditionRule
    {
        public FlexiTableTextConditionRule(string columnId, TextScheme scheme, QuoteField quoteField) : base(columnId)
        {
            Scheme = scheme;
            QuoteField = quoteField;
        }

        public TextScheme Scheme { get; }

        public override void Apply(CellData cell, RowData row)
        {
            var value = row.GetCellValue(ColumnId);
            var number = ToNumber(value);
            if (Scheme == TextScheme.Text || (Scheme != TextScheme.DisplayScheme && double.IsNaN(number)))
            {
                cell.Text = double.IsNaN(number) ? value?.ToString() ?? "--" : cell.Text;
                return;
            }
            var converter = DisplayScheme?.FieldTextConverter;
            var security = GetSecurity(row);
            cell.Text = Scheme switch
            {
                TextScheme.Percentage => $"{number:F2}%",
                TextScheme.Number => FormatNumber(number),
                TextScheme.MarketPrecise => converter?.PreciseToText(security, QuoteField, number) ?? number.ToString("F2"),
                _ => converter?.GetText(security, QuoteField, value, FieldFormat, FieldsData(value)) ?? value?.ToString() ?? "--",
            };
        }

        /// <summary>
        /// 123456789 gives "1.23亿", 12345 gives "1.23万", 123.4 gives "123.40".
        /// </summary>
        private static string FormatNumber(double number)
        {
            var magnitude = Math.Abs(number);
            return magnitude >= 1e8 ? $"{number / 1e8:F2}亿" : magnitude >= 1e4 ? $"{number / 1e4:F2}万" : $"{number:F2}";
        }
    }
}
