using System.Collections.Generic;
using System.Collections.Specialized;
using PrefabComponent.Base;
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
            var list = new BulkObservableCollection<int> { 1, 2 };
            var changes = new List<NotifyCollectionChangedAction>();
            list.CollectionChanged += (s, e) => changes.Add(e.Action);

            list.ReplaceRange(new[] { 7, 8, 9 });
            Assert.Equal(new[] { 7, 8, 9 }, list);
            list.ReplaceRange(null);
            Assert.Empty(list);
            Assert.Equal(new[] { NotifyCollectionChangedAction.Reset, NotifyCollectionChangedAction.Reset }, changes);
        }
    }
}
