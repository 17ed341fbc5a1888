/*
 * Builds realtime quote parameters for a collection of quote fields, from one security or from a
 * collection of securities.
 */
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.Interfaces.Model;

namespace Privotec.Core.Interfaces
{
    public interface IRealtimeParameterFactory
    {
        IRealtimeQuoteParameters Create(Security security, IReadOnlyCollection<QuoteField> fields);

        IRealtimeQuoteParameters Create(IReadOnlyCollection<Security> securities, IReadOnlyCollection<QuoteField> fields);
    }
}
