/*
 * Exercises the shared context services one at a time. It covers PrivotecInterfaceFactory
 * registration rules, the field and number text converters, AxisScaleAdapter tick splitting,
 * time_zone_market_info_service with a host that answers only the previous-trade-date request, and
 * GlobalTimers driven by explicit Tick times. The converters, the adapter and the timer are
 * reached through GetInstance or Instance, so the timer test unregisters its callback before it
 * ends.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Privotec.Context;
using Privotec.ContextImpl;
using Privotec.Core;
using Privotec.Sdk;
using Product.Voyager;
using Xunit;
using static Privotec.Tests.TestHost;

namespace Privotec.Tests
{
    /// <summary>
    /// The services of the start part (002): the interface factory, the converters, the axis
    /// splitter, the time-zone service and the global timer.
    /// </summary>
    public class ContextServiceTests
    {
        private interface IProbe : IPrivotecInterface
        {
        }

        private class ProbeA : IProbe
        {
        }

        private class ProbeB : IProbe
        {
        }

        private static readonly Security Stock = Security.FromString("USZA300033");

        [Fact]
        public void FactoryServesInstanceSingletonAndResolverAndKeepsTheFirstRegistration()
        {
            // The factory's constructor is not public; creating it by reflection gives an empty
            // factory that no other test has registered into.
            var factory = (PrivotecInterfaceFactory)Activator.CreateInstance(typeof(PrivotecInterfaceFactory), true);
            Assert.Null(factory.GetInterface<IProbe>());

            Assert.True(factory.AddInterfaceSingleton<IProbe, ProbeA>());
            // The first registration for an interface wins: a second singleton or instance for
            // IProbe is refused with false, and GetInterface keeps returning the same ProbeA.
            Assert.False(factory.AddInterfaceSingleton<IProbe, ProbeB>());
            var first = factory.GetInterface<IProbe>();
            Assert.IsType<ProbeA>(first);
            Assert.Same(first, factory.GetInterface<IProbe>());
            Assert.False(factory.AddInterfaceInstance<IProbe>(new ProbeB()));

            var calls = 0;
            // A resolver, unlike a singleton, runs on every GetInterface call, so two lookups
            // count two calls.
            factory.AddInterfaceResolver<ILogger>(() => { calls++; return Privotec.Context.Logger.GetInstance(); });
            factory.GetInterface<ILogger>();
            factory.GetInterface<ILogger>();
            Assert.Equal(2, calls);
        }

        [Fact]
        public void FieldTextConverterWritesUnitsPercentagesAndSigns()
        {
            var converter = FieldTextConverter.GetInstance();
            // GetText picks the rendering by format name. Money scales 123456789 to 1.23 with a
            // unit, a non-numeric value under Numbers becomes "--", and an unknown format name
            // passes the value through as text.
            Assert.Equal("1.23亿", converter.GetText(Stock, null, 123456789.0, "Money", null));
            Assert.Equal("1.50%", converter.PercentageToText(Stock, null, 1.5));
            Assert.Equal("+2.00", converter.PreciseToText(Stock, null, 2, withPlus: true));
            Assert.Equal("--", converter.GetText(Stock, null, "n/a", "Numbers", null));
            Assert.Equal("abc", converter.GetText(Stock, null, "abc", "NoSuchFormat", null));
        }

        [Fact]
        public void NumberConverterPicksTheUnitOfTheCultureAndCutsToSignificantDigits()
        {
            var converter = NumberConverter.GetInstance();
            var chinese = new System.Globalization.CultureInfo("zh-CN");
            // The unit depends on the culture: zh-CN turns 123456 into 12.3456 with its unit, and
            // en-US turns 1234567 into 1.234567 with M.
            Assert.Equal("12.3456万", converter.ConvertToString(123456, chinese));
            Assert.Equal("1.234567M", converter.ConvertToString(1234567, new System.Globalization.CultureInfo("en-US")));
            Assert.Equal("-1.23亿", converter.ConvertToStringBySignificantDigits(-123456789, 3, true, converter.GetSuitedUnit(-123456789, chinese)));
            // Significant digits count from the first non-zero digit, so 0.012345 at two digits
            // gives 0.012, and zero gives plain 0.
            Assert.Equal("0.012", converter.ConvertToStringBySignificantDigits(0.012345, 2, true, converter.GetSuitedUnit(0.012345, chinese)));
            Assert.Equal("0", converter.ConvertToStringBySignificantDigits(0, 3, true, converter.GetSuitedUnit(0, chinese)));
        }

        [Fact]
        public void AxisScaleAdapterSplitsARangeIntoRoundTicks()
        {
            // With no SplitParam, the range 3 to 97 widens outward to 0 and 100 with an interval
            // of 20, which gives six ticks.
            var result = AxisScaleAdapter.GetInstance().GetAxisScale(3, 97, null);
            Assert.Equal(new double[] { 0, 20, 40, 60, 80, 100 }, result.TickValues);
            Assert.Equal(20, result.Interval);

            // A custom PreSplitFactor and IntervalTable give an interval of 0.05 for 1.01 to 1.09,
            // with the bounds widened to 1.0 and 1.1. The comparisons use ten decimal places to
            // absorb floating-point error.
            var narrow = AxisScaleAdapter.GetInstance().GetAxisScale(1.01, 1.09, new SplitParam { PreSplitFactor = 4, IntervalTable = new double[] { 1, 5, 10 } });
            Assert.Equal(0.05, narrow.Interval, 10);
            Assert.Equal(1.0, narrow.MinValue, 10);
            Assert.Equal(1.1, narrow.MaxValue, 10);
        }

        [Fact]
        public async Task TimeZoneServiceKeepsSavedSessionsAndAsksTheHostForThePreviousTradeDate()
        {
            // The host answers only requestpretradedate; any other request gets null, which counts
            // as no reply.
            var host = new TestHost(request => Method(request) == "requestpretradedate"
                ? "{\"ResultList\":[{\"market\":\"USZA\",\"code\":\"300033\",\"data\":20240105}]}"
                : null);
            var service = new time_zone_market_info_service();
            // Before any SaveData the time zone reads -28800, and the previous trade date comes
            // from the host.
            Assert.Equal(-28800, service.get_time_zone(Stock));
            Assert.Equal("20240105", await service.GetPreTradeDate(Stock));

            // Saved data is newline-separated key=value text; the line without '=' is passed over
            // without failing.
            service.SaveData(Stock, "markettimezone=18000\ndaylight=1\ntradedate=20240108\nbad line");
            Assert.Equal(18000, service.get_time_zone(Stock));
            Assert.True(service.get_time_daylights(Stock));
            Assert.Equal("20240108", await service.GetPreTradeDate(Stock));
            // Only the first GetPreTradeDate reached the host; after SaveData, the saved tradedate
            // answers the second call.
            Assert.Single(host.Requests);
        }

        [Fact]
        public void GlobalTimerCallsRegisteredObjectsWhenTheirIntervalHasPassed()
        {
            var calls = 0;
            var callBack = new TimeCallBackProxy(() => calls++);
            // The callback is registered with a 60-second interval. Tick takes the current time as
            // an argument, so the test moves time forward instead of waiting.
            GlobalTimers.Instance.Registry(callBack, 60);
            GlobalTimers.Instance.Tick(DateTime.Now.AddSeconds(30));
            Assert.Equal(0, calls);
            GlobalTimers.Instance.Tick(DateTime.Now.AddSeconds(61));
            Assert.Equal(1, calls);
            // GlobalTimers.Instance is shared, so the callback is unregistered here, and the later
            // tick confirms it is no longer called.
            GlobalTimers.Instance.UnRegistry(callBack);
            GlobalTimers.Instance.Tick(DateTime.Now.AddSeconds(200));
            Assert.Equal(1, calls);
        }
    }
}
