using System;

namespace Privotec.Context
{
    /// <summary>
    /// The held securities (positions) as a block.
    /// </summary>
    public interface IHoldStockManager : IPrivotecInterface
    {
        IReadOnlySecurityGroup SecurityGroup { get; }
        event Action SecurityListChanged;
    }
}
