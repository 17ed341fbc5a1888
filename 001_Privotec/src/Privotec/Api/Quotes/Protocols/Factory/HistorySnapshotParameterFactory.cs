/*
 * Creates history-snapshot request parameters from a date, a set of securities, the fields to read
 * and a source id. The single-security overload wraps the security in a one-element list.
 * Otherwise it builds the same object as the collection overload, so both shapes reach
 * HistorySnapshotParameters in the same form.
 */
using Privotec.Api.Quotes.Protocols.Api.Request;
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Model;
using System;
using System.Collections.Generic;

namespace Privotec.Api.Quotes.Protocols.Factory
{
    internal class HistorySnapshotParameterFactory : IHistorySnapshotParameterFactory
    {
        public IHistorySnapshotParameters Create(DateTime snapshotDate, Security security, IReadOnlyCollection<QuoteField> fields, string sourceId)
        {
            return new HistorySnapshotParameters(snapshotDate, new List<Security>() { security }, fields, sourceId);
        }

        public IHistorySnapshotParameters Create(DateTime snapshotDate, IReadOnlyCollection<Security> securities, IReadOnlyCollection<QuoteField> fields, string sourceId)
        {
            return new HistorySnapshotParameters(snapshotDate, securities, fields, sourceId); ;
        }
    }
}
