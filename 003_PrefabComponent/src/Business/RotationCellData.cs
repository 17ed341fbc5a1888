/*
 * Describes a table cell made of a block name followed by any number of value texts.
 * RotationCellData converts its parts into a RotationCellMetaData tagged with the RotationCell
 * type name, which RotationCellRenderer matches on. The metadata also keeps an attribute
 * dictionary that is written during pre-render.
 */
using Privotec.Table.ComparisonTable;
using Privotec.Table.Core.Rendering.Engine;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PrefabComponent.Business
{
    internal class RotationCellData : IComparisonTableCellData
    {
        public ComparisonCellTextData BlockName { get; set; }
        public List<ComparisonCellTextData> FieldValue { get; set; }
        public string AnimationBrushKey { get; set; }
        public ICellMetaData GetMetaData()
        {
            var result = new RotationCellMetaData() { BlockName = BlockName.GetMetaData()};
            // Select is deferred, so each item's GetMetaData runs only when FieldValue is
            // enumerated, and again on every later enumeration; a null list stays null, and the
            // cell then shows only the name.
            result.FieldValue = FieldValue?.Select(item => item.GetMetaData());
            return result;
        }
    }

    internal class RotationCellMetaData : ICellMetaData
    {
        public string CellType { get; set; } = RotationCell;
        public double MaxWidth { get; set; } = double.NaN;
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();
        public static readonly string RotationCell = "RotationCell";

        public object Value { get; set; }

        public string Tag { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public void AddAttribute(string key, object value)
        {
            _attributes[key] = value;
        }

        /// <summary>
        /// A missing key gives default(T); a stored value of another type makes the cast throw.
        /// </summary>
        public T GetAttribute<T>(string key)
        {
            if (_attributes.TryGetValue(key, out var data))
            {
                return (T)_attributes[key];
            }
            return default(T);
        }
        public IReadOnlyDictionary<string, object> Attributes { get => _attributes; }
        public IRenderResult RenderResult { get; set; }

        public ICellMetaData BlockName { get; set; }
        public IEnumerable<ICellMetaData> FieldValue { get; set; }
    }
}
