/*
 * Carries the securities and quote fields of a realtime quote request as two settable read-only
 * collections; the class declares nothing beyond these two properties.
 */
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Dto;
using Privotec.Core.Interfaces.Model;
using Privotec.Serialization;
using System.Collections.Generic;

namespace Privotec.Api.Quotes.Protocols
{
    class RealtimeQuoteParameters : IRealtimeQuoteParameters, ISerializer
    {
        public IReadOnlyCollection<Security> Securities { get; set; }
        public IReadOnlyCollection<QuoteField> Fields { get; set; }
    }
}
