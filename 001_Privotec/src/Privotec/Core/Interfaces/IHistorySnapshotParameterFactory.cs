/*
 * Builds history snapshot parameters for one date, source id and set of quote fields, from either
 * one security or a collection of securities.
 */
using System;
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.Interfaces.Model;

namespace Privotec.Core.Interfaces
{
    public interface IHistorySnapshotParameterFactory
    {
        IHistorySnapshotParameters Create(DateTime snapshotDate, Security security, IReadOnlyCollection<QuoteField> fields, string sourceId);

        IHistorySnapshotParameters Create(DateTime snapshotDate, IReadOnlyCollection<Security> securities, IReadOnlyCollection<QuoteField> fields, string sourceId);
    }
}
