/*
 * Declares a user block's name and its securities: adding one or many, deleting many, and reading
 * them as a list.
 */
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
        void AddSecurities(IEnumerable<Security> securities);
        void AddSecurity(Security security);
        void DeleteSecurities(IEnumerable<Security> securities);
        List<Security> GetSecurities();
    }
}
