using System;
using System.Threading.Tasks;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// Asks the host whether a security is in its auction or trade time.
    /// </summary>
    public interface IMarketTimeManager : IPrivotecInterface
    {
        Task<bool> IsInAutionTime(DateTime date, Security security);
        Task<bool> IsInTradeTime(DateTime date, Security security);
    }
}
