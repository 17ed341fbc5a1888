/*
 * Describes a table cell that shows a block name next to a rank-frequency value, drawn on an
 * optional background. RankFrequencyCellData holds the two text parts and a brush key. GetMetaData
 * turns them into a RankFrequencyCellMetaData whose CellType names the cell kind for the renderer.
 * The metadata also carries an attribute dictionary that renderers write to during pre-render.
 */
using Privotec.Table.ComparisonTable;
using Privotec.Table.Core.Rendering.Engine;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.Business
{
    internal class RankFrequencyCellData : IComparisonTableCellData
    {
        public ComparisonCellTextData BlockName { get; set; }
        public ComparisonCellTextData RankFrequency { get; set; }
        public string RankFrequencyBackground { get; set; }
        public string AnimationBrushKey { get; set; }
        public ICellMetaData GetMetaData()
        {
            // BlockName and RankFrequency must both be set, because GetMetaData is called on each
            // directly; the background key is copied as is and may be null or empty.
            return new RankFrequencyCellMetaData() { BlockName = BlockName.GetMetaData(), RankFrequency = RankFrequency.GetMetaData(), RankFrequencyBackground = RankFrequencyBackground };
        }
    }

    internal class RankFrequencyCellMetaData : ICellMetaData
    {
        public string CellType { get; set; } = RankFrequencyCell;
        public double MaxWidth { get; set; } = double.NaN;
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();
        public static readonly string RankFrequencyCell = "RankFrequencyCell";

        public object Value { get; set; }

        public string Tag { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public void AddAttribute(string key, object value)
        {
            _attributes[key] = value;
        }

        /// <summary>
        /// Returns default(T) when the key is absent; a stored value of another type makes the cast
        /// throw InvalidCastException.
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
        public ICellMetaData RankFrequency { get; set; }
        public string RankFrequencyBackground { get; set; }
    }
}
