/*
 * Bundles the quote sub-factories behind one IDataParameterFactory, so callers reach each kind of
 * request through a single property. Every initialized property is get-only and is created once
 * with the instance. Repeated reads therefore return the same factory object, and separate
 * DataParameterFactory instances do not share them.
 */
using Privotec.Api.Quotes.Protocols.Factory;
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Factory;
using Privotec.Core.Interfaces.Interface.Factory;
using Privotec.Core.Interfaces.Model;


namespace Privotec.Api.Quotes.Protocols
{
    /// <summary>
    /// Candle, Trend, Tick and CallAuction are never assigned here and so are always null.
    /// </summary>
    class DataParameterFactory : IDataParameterFactory
    {
        public ICandleParameterFactory Candle { get; }

        public ITrendParameterFactory Trend { get; }

        public ICodeParameterFactory Code { get; } = new CodeParameterFactory();

        public ITickParameterFactory Tick { get; }

        public ICallAuctionParameterFactory CallAuction { get; }

        public IRealtimeParameterFactory Realtime { get; } = new RealtimeParameterFacotry();

        public ISortParameterFactory Sort { get; } = new SortParameterFactory();

        public IBuildersFactory Builders { get; } = new BuildersFactory();

        /// <summary>
        /// The type is fully qualified because it lives in the .sub namespace, which this file does
        /// not import.
        /// </summary>
        public Privotec.Core.Interfaces.Factory.sub.IBusinessParametersFactory Business { get; } = new BusinessFactory();

        public IFuyaoParameterFactory FuyaoBuilders { get; } = new FuyaoParameterFactory();

        public IHistorySnapshotParameterFactory HistorySnapshot { get; } = new HistorySnapshotParameterFactory();
    }
}
