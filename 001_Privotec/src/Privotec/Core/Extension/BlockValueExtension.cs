namespace Privotec.Core.Extension
{
    /// <summary>
    /// Checks of a Block value.
    /// </summary>
    public static class BlockValueExtension
    {
        /// <summary>
        /// True for the default value (no block).
        /// </summary>
        public static bool IsNull(this Block block)
        {
            return block.id == 0 && block.name == null;
        }
    }
}
