/*
 * Four tests check the start. The first shows that host values delivered to AppMain reach the
 * context and the server clock. The second checks which implementations the interface registration
 * serves, and the third that held stocks are fetched from the host and a global event announces
 * their change. The last checks that the compression ability round-trips Snappy, inflates zlib
 * from an offset, and rejects zlib compression.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Privotec.Context;
using Privotec.Context.DisplayScheme;
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Util;
using Stubs.Host;
using UIPrefabApp;
using Xunit;

namespace Privotec.Tests
{
    /// <summary>
    /// The start: what the host sets through AppMain, the services the context serves after the
    /// registration of InitApplication, and the abilities it installs.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void HostSettersReachTheContextAndTheServerClock()
        {
            TerminalHost.Deliver("session=1", AppMain.SetHostAppCookie);
            TerminalHost.Deliver("9.1.0", AppMain.SetHostAppVersion);
            // The server time is passed as Unix seconds.
            AppMain.SetServerTime(1_700_000_000);

            Assert.Equal("session=1", AppMain.PrivotecContext.DataAccessor.ContextProvider.Cookie);
            Assert.Equal("9.1.0", AppMain.PrivotecContext.AppInfo.Version);
            var expected = DateTimeOffset.FromUnixTimeSeconds(1_700_000_000).LocalDateTime;
            // The context gives the time back as local time and lets it run on from the set value.
            // The range therefore allows up to 5 seconds past 1_700_000_000 converted to local
            // time.
            Assert.InRange(AppMain.PrivotecContext.DataAccessor.ContextProvider.ServerTime, expected, expected.AddSeconds(5));
        }

        [Fact]
        public void RegistrationServesTheFullImplementationsUnderTheirInterfaces()
        {
            Singleton<Product.Voyager.PrivotecInterfaceHelper>.GetInstance().RegisterInterfaces();
            var context = AppMain.PrivotecContext;

            // Three interfaces must resolve to these exact types. The rest only need to resolve to
            // something.
            Assert.IsType<SelfBlockManager>(context.GetInterface<ISelfBlockManager>());
            Assert.IsType<ContextImpl.ColorConvert>(context.GetInterface<IColorKeyConverter>());
            Assert.IsType<Product.Voyager.LoggerAbility>(context.GetInterface<Privotec.Core.Interfaces.ILogger>());
            Assert.NotNull(context.GetInterface<IMarkManager>());
            Assert.NotNull(context.GetInterface<IMarketTimeManager>());
            Assert.NotNull(context.GetInterface<ITimeZoneMarketInfoService>());
            Assert.NotNull(context.GetInterface<IGlobalTimer>());
            Assert.NotNull(context.GetInterface<Privotec.Context.ILogger>());
        }

        [Fact]
        public void HoldStocksComeFromTheHostAndTheGlobalEventAnnouncesTheirChange()
        {
            // The host answers the hold-stock request with two code and market pairs. Any other
            // request gets null.
            new TestHost(request => request.Contains("GetAllPrivotecHoldStock")
                ? "{\"ResultList\":[{\"code\":\"300033\",\"market\":\"USZA\"},{\"code\":\"600000\",\"market\":\"USHA\"}]}"
                : null);
            var manager = Singleton<HoldStockManager>.GetInstance();
            var announced = 0;
            manager.SecurityListChanged += () => announced++;

            var held = manager.GetSecurities();
            // The event payload is JSON whose data field is itself a JSON string naming the method
            // HoldStockChaneged.
            TerminalHost.Deliver("{\"data\":\"{\\\"method\\\":\\\"HoldStockChaneged\\\"}\"}", WidgetManager.RecvSyncGlobalEvent);

            // Each security is built from its market followed by its code, in the order the host
            // listed them.
            Assert.Equal(new[] { Security.FromString("USZA300033"), Security.FromString("USHA600000") }, held);
            // The single delivered event raises SecurityListChanged exactly once.
            Assert.Equal(1, announced);
        }

        [Fact]
        public void CompressionAbilityRoundTripsSnappyAndInflatesZlib()
        {
            var ability = new CompressionsAbility();
            // Fifty repeats of "quote;" make 300 highly repetitive bytes, so the Snappy output has
            // to come out shorter.
            var text = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("quote;", 50)));

            var packed = ability.Run(new CompressParam { CompressType = CompressType.Snappy, Action = CompressAction.Compress, Flow = new CompressFlow { SourceBytes = text } });
            var unpacked = ability.Run(new CompressParam { CompressType = CompressType.Snappy, Action = CompressAction.Decompress, Flow = new CompressFlow { SourceBytes = packed, StartIndex = 0, Count = packed.Length } });

            using var zipped = new MemoryStream();
            // leaveOpen true keeps the memory stream readable after the zlib stream is disposed,
            // and disposing it writes the final block.
            using (var zlib = new ZLibStream(zipped, CompressionLevel.Optimal, true))
            {
                zlib.Write(text, 0, text.Length);
            }
            // Two bytes are put before the zlib data so that StartIndex 2 and a count shortened by
            // 2 must skip them.
            var framed = new byte[] { 9, 9 }.Concat(zipped.ToArray()).ToArray();
            var inflated = ability.Run(new CompressParam { CompressType = CompressType.Zlib, Action = CompressAction.Decompress, Flow = new CompressFlow { SourceBytes = framed, StartIndex = 2, Count = framed.Length - 2 } });

            Assert.True(packed.Length < text.Length);
            Assert.Equal(text, unpacked);
            Assert.Equal(text, inflated);
            // Zlib is only supported for decompression here; asking to compress throws
            // NotImplementedException.
            Assert.Throws<NotImplementedException>(() => ability.Run(new CompressParam { CompressType = CompressType.Zlib, Action = CompressAction.Compress, Flow = new CompressFlow { SourceBytes = text } }));
        }
    }
}
