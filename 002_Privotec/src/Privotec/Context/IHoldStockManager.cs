using System;

namespace Privotec.Context
{
    /// <summary>
    /// The held securities (positions) as a block.
    /// </summary>
    public interface IHoldStockManager : IPrivotecInterface
    {
        event Action SecurityListChanged;
    }
}
