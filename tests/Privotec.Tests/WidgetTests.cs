using System;
using Privotec.Core;
using Stubs.Host;
using UIPrefabApp.Widget;
using Xunit;

namespace Privotec.Tests
{
    /// <summary>
    /// The widget window's rules that run without WPF: the plug-in creator lookup by PluginID, and
    /// the host's stock change.
    /// </summary>
    public class WidgetTests
    {
        private abstract class FakeCreator<T>
        {
            public abstract string PluginID { get; }
        }

        private abstract class HalfCreator : FakeCreator<long>
        {
        }

        private class AlphaCreator : FakeCreator<int>
        {
            public override string PluginID => "AlphaMT";
        }

        private class BetaCreator : HalfCreator
        {
            public override string PluginID => "BetaMT";
        }

        [Fact]
        public void LookupFindsEachCreatorByItsPluginIdAndNothingForAnUnknownName()
        {
            // The real creators derive from WPF types and cannot load here: the same lookup runs
            // over stand-in creator classes of this assembly.
            var lookup = new PluginCreatorLookup(PluginCreatorLookup.LoadableTypes(GetType().Assembly), typeof(FakeCreator<>));

            Assert.IsType<AlphaCreator>(lookup.Find("AlphaMT"));
            Assert.IsType<BetaCreator>(lookup.Find("BetaMT"));
            Assert.Null(lookup.Find("NoSuchMT"));
            Assert.Null(lookup.Find(null));
        }

        [Fact]
        public void StockChangeReadsMarketAndCodeFromTheHostsJson()
        {
            TerminalHost.Deliver("{\"market\":\"USZA\",\"code\":\"300033\"}", (ptr, length) => Assert.Equal(new Security("USZA", "300033"), StockChangeReader.Read(ptr, length)));
            Assert.Equal(Market.ParseFromOldID(33), StockChangeReader.Parse("{\"market\":\"33\",\"code\":\"300033\"}").Market);
            Assert.Same(Security.BadSecurity, StockChangeReader.Parse("{\"market\":\"USZA\"}"));
            Assert.Same(Security.BadSecurity, StockChangeReader.Parse("not json"));
            Assert.Same(Security.BadSecurity, StockChangeReader.Read(IntPtr.Zero, 0));
        }
    }
}
