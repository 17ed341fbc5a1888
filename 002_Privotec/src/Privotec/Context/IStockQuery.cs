using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// Searches securities by a code or name prefix.
    /// </summary>
    public interface IStockQuery : IPrivotecInterface
    {
        Task<IReadOnlyList<Security>> QuerySecurities(string keyWord);
    }
}
