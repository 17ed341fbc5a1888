using System;

namespace Privotec.Sdk
{
    /// <summary>
    /// One user block of the block list: id and name; ordered by id.
    /// </summary>
    public class BlockStockSubItem : IComparable<BlockStockSubItem>
    {
        public BlockStockSubItem(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; }

        public string name { get; }

        public int CompareTo(BlockStockSubItem other)
        {
            return other == null ? 1 : id.CompareTo(other.id);
        }
    }
}
