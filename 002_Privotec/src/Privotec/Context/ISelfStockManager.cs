using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// The watch list (self stocks) kept by the host.
    /// </summary>
    public interface ISelfStockManager : IPrivotecInterface
    {
        Block Block { get; }
        IReadOnlySecurityGroup SecurityGroup { get; }
        IReadOnlySecurityGroup NewTreeBoardSelfStockGroup { get; }
        int MaxCountOfSecurityInBlock { get; }
        event Action SecurityListChanged;
        event Action<object, IEnumerable<Security>, IEnumerable<Security>> OnSecurityChanged;
        event Action<object> OnAllSecuritiesChanged;
        event Action<object> OnSecuritiesOrderChanged;
        void AddSecurities(IEnumerable<Security> securities, bool addToBegin);
        void AddSecurity(Security security, bool addToBegin);
        bool Contains(Security security);
        Task<List<Security>> GetAllSecurities();
        Task<IEnumerable<SelfStockVersion>> GetAllVersions();
        List<Security> GetSecurities();
        void MoveSecuritiesAfter(Security refSecurity, IEnumerable<Security> securities);
        void MoveSecuritiesBefore(Security refSecurity, IEnumerable<Security> securities);
        void RemoveSecurities(IEnumerable<Security> securities);
        void RemoveSecurity(Security security);
        Task<bool> RevertSelfStockTo(SelfStockVersion version);
    }
}
