/*
 * What a history snapshot query asks for: one date and one source id, the securities and the
 * fields.
 */
using System;
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Core.Interfaces.Model
{
    public interface IHistorySnapshotParameters
    {
        DateTime SnapshotDate { get; }

        string SourceId { get; }

        IReadOnlyCollection<Security> Securities { get; }

        IReadOnlyCollection<QuoteField> Fields { get; }
    }
}
