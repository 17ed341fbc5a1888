namespace Privotec.Core
{
    /// <summary>
    /// Blocks that the library itself names. The code shows no ids for them; these are the
    /// library's own, outside the host's self and strategy block ranges.
    /// </summary>
    public static class Blocks
    {
        public static readonly Block my_favourite = new Block(1, "my_favourite");
        public static readonly Block HoldStock = new Block(2, "HoldStock");
    }
}
