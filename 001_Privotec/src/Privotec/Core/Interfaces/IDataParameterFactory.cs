/*
 * Single entry to the parameter factories, grouped by area: code, realtime, sort, request
 * builders, business, Fuyao and history snapshot. Each is a get-only property, so the set of
 * factories is fixed by the implementation.
 */
using Privotec.Core.Interfaces.Interface.Factory;

namespace Privotec.Core.Interfaces
{
    public interface IDataParameterFactory
    {
        ICodeParameterFactory Code { get; }

        IRealtimeParameterFactory Realtime { get; }

        ISortParameterFactory Sort { get; }

        IBuildersFactory Builders { get; }

        Privotec.Core.Interfaces.Factory.sub.IBusinessParametersFactory Business { get; }

        IFuyaoParameterFactory FuyaoBuilders { get; }

        IHistorySnapshotParameterFactory HistorySnapshot { get; }
    }
}
