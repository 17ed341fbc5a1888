using Privotec.Table.Core.Rendering.Engine;

namespace Privotec.Table.ComparisonTable
{
    /// <summary>
    /// One cell of a comparison table; AnimationBrushKey, when set, is the brush key of the flash
    /// drawn behind a cell whose value just changed.
    /// </summary>
    public interface IComparisonTableCellData
    {
        string AnimationBrushKey { get; set; }

        ICellMetaData GetMetaData();
    }
}
