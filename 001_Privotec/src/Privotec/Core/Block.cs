namespace Privotec.Core
{
    /// <summary>
    /// A block (a sector list of the host) by its id and name; the default value is no block
    /// (id 0).
    /// </summary>
    public readonly struct Block
    {
        public Block(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; }

        public string name { get; }

        /// <summary>
        /// A block with a negative id stands for no valid block.
        /// </summary>
        public bool IsBad => id < 0;
    }
}
