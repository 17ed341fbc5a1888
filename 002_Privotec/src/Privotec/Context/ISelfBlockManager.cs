using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// The user's own blocks.
    /// </summary>
    public interface ISelfBlockManager : IPrivotecInterface
    {
        ISelfBlock GetSelfBlock(Block block);
        IReadOnlyList<ISelfBlock> GetBlocks();
    }
}
