using System.Collections.Generic;

namespace Privotec.Sdk
{
    /// <summary>
    /// Orders blocks as their ids stand in the given list; ids not in it go last, by id.
    /// </summary>
    public class BlockStockListCoparision : IComparer<BlockStockSubItem>
    {
        private readonly List<int> _ids;

        public BlockStockListCoparision(List<int> ids)
        {
            _ids = ids ?? new List<int>();
        }

        public int Compare(BlockStockSubItem x, BlockStockSubItem y)
        {
            int ix = _ids.IndexOf(x.id), iy = _ids.IndexOf(y.id);
            ix = ix < 0 ? int.MaxValue : ix;
            iy = iy < 0 ? int.MaxValue : iy;
            return ix != iy ? ix.CompareTo(iy) : x.id.CompareTo(y.id);
        }
    }
}
