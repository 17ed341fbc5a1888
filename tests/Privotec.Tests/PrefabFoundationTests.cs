/*
 * Checks, without WPF, the behaviour of several foundation pieces: reset notifications from the
 * bulk collection, delivery by payload type in the event aggregator with filters and
 * unsubscription, US price and unit formatting, Unix time conversion at UTC+8, and a parsing step
 * that keeps the values of each security apart in the shared context. Each test builds its own
 * objects, so no state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using PrefabComponent.AIStock.LimitUpLadder.Models.Entities;
using PrefabComponent.Base;
using PrefabComponent.Orchestrator;
using PrefabComponent.Util.Event;
using PrefabComponent.Util.Tools.Helpers;
using Privotec.Api.Quotes.Protocols.Dto.Realtime.Intraday;
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.EventAggragetor;
using Xunit;

namespace Privotec.Tests
{
    /// <summary>
    /// The rules of the 003 foundation that the panels rest on and that run without WPF.
    /// </summary>
    public class PrefabFoundationTests
    {
        [Fact]
        public void ReplaceRangeSwapsTheItemsWithOneReset()
        {
            // The list starts with two items so that the first ReplaceRange has something to
            // remove.
            var list = new BulkObservableCollection<int> { 1, 2 };
            var changes = new List<NotifyCollectionChangedAction>();
            // Records every action so the test can count the notifications, not just check the
            // contents.
            list.CollectionChanged += (s, e) => changes.Add(e.Action);

            list.ReplaceRange(new[] { 7, 8, 9 });
            Assert.Equal(new[] { 7, 8, 9 }, list);
            // A null argument empties the list rather than throwing.
            list.ReplaceRange(null);
            Assert.Empty(list);
            // Two calls give exactly two Reset events, one per call and none per item.
            Assert.Equal(new[] { NotifyCollectionChangedAction.Reset, NotifyCollectionChangedAction.Reset }, changes);
        }

        [Fact]
        public void EventAggregatorDeliversByPayloadTypeUntilUnsubscribed()
        {
            var aggregator = new EventAggregator();
            var got = new List<string>();
            System.Action<string> handler = got.Add;
            aggregator.Subscribe(handler);
            // This filter rejects "ab" (length 2) and accepts "abcd" (length 4).
            aggregator.Subscribe<string>(s => got.Add("long:" + s), s => s.Length > 3);
            // Only strings are published, so this int subscriber never adds anything.
            aggregator.Subscribe<int>(i => got.Add("int"));

            // Asking twice for the same event type returns the same instance.
            Assert.Same(aggregator.GetEvent<PubSubEvent<string>>(), aggregator.GetEvent<PubSubEvent<string>>());
            aggregator.Publisher("ab");
            aggregator.Publisher("abcd");
            Assert.True(aggregator.Contains(handler));
            aggregator.Unsubscribe(handler);
            Assert.False(aggregator.Contains(handler));
            // After the unsubscribe, "xyz" reaches no handler: the plain one is gone and the
            // filter rejects length 3.
            aggregator.Publisher("xyz");
            Assert.Equal(new[] { "ab", "abcd", "long:abcd" }, got);
        }

        [Fact]
        public void HelperFormatsUsPricesAndUnitsAndKeepsTheEastEightEpoch()
        {
            // The asserts show that -0.5 loses its sign and gets four decimals, 3.2 gets three and
            // 12 gets two.
            Assert.Equal(("0.5000", "3.200", "12.00"), (PrivotecHelper.UsPriceRule(-0.5), PrivotecHelper.UsPriceRule(3.2), PrivotecHelper.UsPriceRule(12)));
            // 999.7 gives "999.00", so it stays below the K step and its fraction is not rounded
            // up.
            Assert.Equal(("2.50K", "-3.00M", "999.00", "--"), (PrivotecHelper.GetUsUnit(2500), PrivotecHelper.GetUsUnit(-3000000), PrivotecHelper.GetUsUnit(999.7), PrivotecHelper.GetUsUnit(double.NaN)));
            var date = PrivotecHelper.UnixTimeStampToDateTime(0);
            // Timestamp 0 maps to 08:00, so the result is local time at UTC+8.
            Assert.Equal(new DateTime(1970, 1, 1, 8, 0, 0), date);
            // A Utc-kind value converts with no eight-hour shift.
            Assert.Equal(1704412800, PrivotecHelper.DateTimeToUnixTimeStamp(new DateTime(2024, 1, 5, 0, 0, 0, DateTimeKind.Utc)));
        }

        [Fact]
        public async Task ParsingKeepsTheValuesOfEachSecurityApart()
        {
            var first = new Security("USZA", "300033");
            var second = new Security("USZA", "300059");
            var context = new ProcessContext();
            context.AddSharedData("Securities", new List<Security> { first, second });
            // The parsing step reads this reply under the key "NameResult", keyed by Security.
            context.AddSharedData("NameResult", new RealtimeReplyData
            {
                Data = new Dictionary<Security, IDictionary<QuoteField, object>>
                {
                    [first] = new Dictionary<QuoteField, object> { [QuoteFields.security_name] = "A" },
                    [second] = new Dictionary<QuoteField, object> { [QuoteFields.security_name] = "B" },
                }
            });
            var config = new DataParsingConfig();
            config.FieldConfigs.Add(new DataFieldConfig { DataItemId = "Name", Field = QuoteFields.security_name, DataType = typeof(string), Source = DataSource.Realtime });

            // Task.FromResult hands back whatever it receives as a completed task.
            await new DataParsingStep(config, Task.FromResult).ExecuteAsync(context);

            // Parsed items are looked up by Security.ToString(), one item per security.
            Assert.Equal("A", context.DynamicParsedData.GetData<DynamicDataItem>(first.ToString()).GetData<string>("Name"));
            Assert.Equal("B", context.DynamicParsedData.GetData<DynamicDataItem>(second.ToString()).GetData<string>("Name"));
        }
    }
}
