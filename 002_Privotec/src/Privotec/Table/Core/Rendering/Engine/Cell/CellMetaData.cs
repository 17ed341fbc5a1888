/*
 * Holds one cell's content for the renderers: its cell type picks the renderer in CellRenderers,
 * and its attributes by key carry settings such as margin or font size that the renderers read
 * back.
 */
using System.Collections.Generic;
using System.Windows;
using Privotec.Table.Core.Rendering.Engine;

namespace Privotec.Table.Core.Rendering.Engine.Cell
{
    /// <summary>
    /// Plain cell content of one cell type, with attributes by key.
    /// </summary>
    public class CellMetaData : ICellMetaData
    {
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();

        public CellMetaData(string cellType)
        {
            CellType = cellType;
        }

        public string CellType { get; set; }

        public object Value { get; set; }

        public string Tag { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public IReadOnlyDictionary<string, object> Attributes => _attributes;

        public IRenderResult RenderResult { get; set; }

        public void AddAttribute(string key, object value)
        {
            // A key added twice keeps only its last value.
            _attributes[key] = value;
        }

        public T GetAttribute<T>(string key)
        {
            // Gives default when the key is missing or the stored value is not a T; e.g. a margin
            // added as int 4 and read as double gives 0.
            return _attributes.TryGetValue(key, out var value) && value is T typed ? typed : default;
        }
    }
}
