/*
 * What a realtime quote request asks for: the securities and the fields.
 */
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Core.Interfaces.Model
{
    public interface IRealtimeQuoteParameters
    {
        IReadOnlyCollection<Security> Securities { get; }

        IReadOnlyCollection<QuoteField> Fields { get; }
    }
}
