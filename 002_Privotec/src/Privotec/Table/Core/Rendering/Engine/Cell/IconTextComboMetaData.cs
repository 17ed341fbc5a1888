using System.Collections.Generic;

namespace Privotec.Table.Core.Rendering.Engine.Cell
{
    /// <summary>
    /// Cell content made of several segments drawn one after the other in a line.
    /// </summary>
    public class IconTextComboMetaData : CellMetaData
    {
        /// <param name="isHorizontal">Segments follow each other in a line; every caller passes true.</param>
        public IconTextComboMetaData(bool isHorizontal) : base(CellRenderers.IconTextCombo)
        {
        }

        public List<ICellMetaData> CellMetaDatas { get; } = new List<ICellMetaData>();
    }
}
