using System.Collections.Generic;
using System.Windows;

namespace Privotec.Table.Core.Rendering.Engine
{
    /// <summary>
    /// The content of one cell: its type (which renderer draws it), value and attributes such as
    /// font size, brush key and margin (CellProperties).
    /// </summary>
    public interface ICellMetaData
    {
        string CellType { get; set; }

        object Value { get; set; }

        string Tag { get; set; }

        HorizontalAlignment HorizontalAlignment { get; set; }

        IReadOnlyDictionary<string, object> Attributes { get; }

        IRenderResult RenderResult { get; set; }

        void AddAttribute(string key, object value);

        T GetAttribute<T>(string key);
    }
}
