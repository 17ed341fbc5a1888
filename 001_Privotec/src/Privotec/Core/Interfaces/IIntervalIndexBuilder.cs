using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces
{
    public interface IIntervalIndexBuilder
    {
        IIntervalIndexBuilder AddIntervalSecuritys(IList<Security> securities);

        IIntervalIndexBuilder AddIntervalCodes(IList<string> codes);

        IIntervalIndexBuilder AddIntervalSecurity(Security security);

        IIntervalIndexBuilder AddIntervalCode(string code);

        IIntervalIndexBuilder AddIntervalIndexinfo(string index_id, Dictionary<string, object> attributes = null);

        IntervalIndex Build();
    }
}
