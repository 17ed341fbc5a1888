using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// A block the user made.
    /// </summary>
    public interface ISelfBlock : IUserDefinedBlock
    {
        string BlockName { get; set; }
        void UpdateSecurities(IEnumerable<Security> securities);
        void AddSecurities(IEnumerable<Security> securities);
        void AddSecurity(Security security);
        void DeleteSecurities(IEnumerable<Security> securities);
        void DeleteSecurity(Security security);
        void MoveSecuritiesToTop(IEnumerable<Security> securities);
        void MoveSecuritiesToBottom(IEnumerable<Security> securities);
        void MoveSecuritiesAfter(Security security, Security refSecurity);
        void MoveSecuritiesBefore(Security security, Security refSecurity);
        List<Security> GetSecurities();
    }
}
