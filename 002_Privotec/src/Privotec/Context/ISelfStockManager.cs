/*
 * Declares the host's watch list: adding a security at the front or end, checking, listing and
 * removing it, and events for changed securities, a full change or a new order.
 */
using System;
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// The watch list (self stocks) kept by the host.
    /// </summary>
    public interface ISelfStockManager : IPrivotecInterface
    {
        event Action<object, IEnumerable<Security>, IEnumerable<Security>> OnSecurityChanged;
        event Action<object> OnAllSecuritiesChanged;
        event Action<object> OnSecuritiesOrderChanged;
        void AddSecurity(Security security, bool addToBegin);
        bool Contains(Security security);
        List<Security> GetSecurities();
        void RemoveSecurity(Security security);
    }
}
