using System;
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// The user's own blocks.
    /// </summary>
    public interface ISelfBlockManager : IPrivotecInterface
    {
        event Action BlockListChanged;
        event Action<IUserDefinedBlock> BlockSecuritiesChanged;
        event Action<IUserDefinedBlock> BlockCreated;
        event Action<IUserDefinedBlock> BlockDeleted;
        ISelfBlock GetSelfBlock(Block block);
        void DeleteSelfBlock(ISelfBlock block);
        ISelfBlock CreateBlock(string name);
        void MoveBlockBefore(ISelfBlock block, ISelfBlock refBlock);
        void MoveBlockAfter(ISelfBlock block, ISelfBlock refBlock);
        IReadOnlyList<ISelfBlock> GetBlocks();
        IUserDefinedBlock GetUserDefinedBlock(Block block);
    }
}
