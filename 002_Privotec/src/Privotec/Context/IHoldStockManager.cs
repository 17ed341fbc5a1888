using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// The held securities (positions) as a block.
    /// </summary>
    public interface IHoldStockManager : IPrivotecInterface
    {
        string HighlightColorKey { get; set; }
        Block Block { get; }
        IReadOnlySecurityGroup SecurityGroup { get; }
        event Action SecurityListChanged;
        Task<List<Security>> ToSecuritiesAsync();
        bool IsNeedHighlight(Security security);
    }
}
