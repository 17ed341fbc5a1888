using System;
using System.Collections.Generic;
using Privotec.Context;
using Privotec.Context.DisplayScheme;
using Privotec.Core;
using Privotec.Table;
using Privotec.Table.Core.Table.DataBase.Conditions;
using Privotec.Table.Core.ViewModels.Data;

namespace PrefabComponent.ComplexPrefab.FlexiTable
{
    /// <summary>
    /// Base of the FlexiTable rules: the column read, the quote field and format given to the
    /// display scheme, and reading the row's value, security and numbers.
    /// </summary>
    public abstract class FlexiTableConditionRule : IConditionRule
    {
        protected FlexiTableConditionRule(string columnId)
        {
            ColumnId = columnId;
        }

        public string ColumnId { get; }

        public QuoteField QuoteField { get; set; }

        public string FieldFormat { get; set; }

        public abstract void Apply(CellData cell, RowData row);

        protected static IDisplaySchemeManager DisplayScheme => TableServiceProvider.Instance.DisplaySchemeManager;

        /// <summary>
        /// The converter the start gives the tables, else the display scheme's.
        /// </summary>
        protected static IColorKeyConverter ColorKeyConverter => TableServiceProvider.Instance.ColorKeyConverter ?? DisplayScheme?.ColorKeyConverter;

        /// <summary>
        /// The row's security: its "Security" cell.
        /// </summary>
        protected static Security GetSecurity(RowData row)
        {
            return row.GetCellValue("Security") as Security;
        }

        /// <summary>
        /// The value as a number; NaN when it is none (null, "--", text).
        /// </summary>
        protected static double ToNumber(object value)
        {
            return value switch
            {
                double number => number,
                int or long or float or decimal => Convert.ToDouble(value),
                _ => double.NaN,
            };
        }

        protected IReadOnlyDictionary<Field, object> FieldsData(object value)
        {
            var data = new Dictionary<Field, object>();
            if (QuoteField != null)
            {
                data[QuoteField] = value;
            }
            return data;
        }
    }
}
