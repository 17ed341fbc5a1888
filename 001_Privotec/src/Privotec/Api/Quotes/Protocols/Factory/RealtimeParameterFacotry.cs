/*
 * Builds realtime quote parameters from securities and fields. The single-security overload wraps
 * its argument in a one-element list, so downstream code sees a Securities collection either way.
 * The collection overload keeps the caller's collection by reference.
 */
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Model;
using System.Collections.Generic;

namespace Privotec.Api.Quotes.Protocols.Factory
{
    internal class RealtimeParameterFacotry : IRealtimeParameterFactory
    {
        public IRealtimeQuoteParameters Create(Security security, IReadOnlyCollection<QuoteField> fields)
        {
            return new RealtimeQuoteParameters() { Fields = fields, Securities = new List<Security>() { security } };
        }

        public IRealtimeQuoteParameters Create(IReadOnlyCollection<Security> securities, IReadOnlyCollection<QuoteField> fields)
        {
            return new RealtimeQuoteParameters() { Securities = securities, Fields = fields };
        }
    }
}
