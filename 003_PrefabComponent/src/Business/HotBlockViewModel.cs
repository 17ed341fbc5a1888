/*
 * Periodically loads per-block rise percentages through the inherited DataAccessor and publishes
 * them as tree-map nodes through NodeData. A DispatcherTimer created with the instance drives the
 * refreshes. Start fires one request at once on the thread pool and then starts the timer, whose
 * ticks repeat the same request, while Stop only halts the timer. Each request builds a fresh node
 * list and swaps it in on the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Interfaces;
using PrefabComponent.Model;
using PrefabComponent.ViewModel;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core;
using Privotec.UI;
using Privotec.DataModel.Business;

namespace PrefabComponent.Business
{
    /// <summary>
    /// Query parameters for the hot-diagram request; the defaults are descending order, block
    /// diagrams and the current thread's culture when the object is created.
    /// </summary>
    class HotParameters : IQueryHotDiagramParameters
    {
        /// <summary>
        /// RequestDataAsync overrides this default with Ascending, while DiagramType and
        /// CultureInfo keep their defaults there.
        /// </summary>
        public SortOrder SortOrder { get; set; } = SortOrder.Descending;
        public DiagramType DiagramType { get; set; } = DiagramType.Block;
        public System.Globalization.CultureInfo CultureInfo { get; set; } = System.Globalization.CultureInfo.CurrentCulture;
    }

    public class HotBlockViewModel : TreeMapViewModel
    {
        private DispatcherTimer _dispatcherTimer = new DispatcherTimer();

        public HotBlockViewModel()
        {
            // The argument is in seconds, so refreshes happen every 600 seconds (ten minutes)
            // until SetTimerInterval is called again.
            SetTimerInterval(600);
            // Ticks are not held back while an earlier request is still running, so slow queries
            // can overlap.
            _dispatcherTimer.Tick += async (sender, e) =>
            {
                await RequestDataAsync();
            };
        }
        public async Task<bool> RequestDataAsync()
        {
            // Each false return leaves the current NodeData untouched.
            if (DataAccessor is null)
                return false;
            var result = await DataAccessor.QueryPlateHotDiagramAsync(new HotParameters { SortOrder = SortOrder.Ascending });
            if (result.Value is null)
                return false;
            if (result.Value.Infos is null)
                return false;

            List<TreeNodeViewModel> treeMapData = new List<TreeNodeViewModel>();
            foreach (var item in result.Value.Infos)
            {
                var node = new TreeNodeModel() { Name = item.BlockName };
                // Nodes whose values lack the rise-percentage field keep the model's default value
                // and weight.
                if (item.Values.TryGetValue((int)QuoteFields.rise_percentage.FieldID, out var v))
                {
                    node.NodeValue = v;
                    // Weight is the magnitude. For example, a rise of -3.2 gives NodeValue -3.2
                    // and NodeWeight 3.2, so a fall and a rise of the same size get equal weight.
                    node.NodeWeight = Math.Abs(v);
                }
                var treeNodeViewModel = new TreeNodeViewModel() { TreeNodeModel = node };
                treeMapData.Add(treeNodeViewModel);
            }
            // When called through Start's Task.Run, the code after the awaited query may run off
            // the UI thread, so NodeData is set through the application dispatcher. Rebuild is set
            // to true here, unlike in Test.
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                NodeData = new TreeNodeData() { TreeNodeCollection = treeMapData, Rebuild = true };
            });
            return true;
        }

        public void SetTimerInterval(int interval)
        {
            _dispatcherTimer.Interval = TimeSpan.FromSeconds(interval);
        }

        public override void Start()
        {
            // The first request runs at once, is not awaited and its result is discarded. The
            // timer's first tick follows one full interval later.
            Task.Run(async () =>
            {
                return await RequestDataAsync();
            });
            _dispatcherTimer.Start();
        }

        public override void Stop()
        {
            // A request already in flight still completes and may replace NodeData.
            _dispatcherTimer.Stop();
        }

        public Dictionary<string, string> GetResource()
        {
            // Three rise levels map to green shades, a neutral level maps to gray, and three fall
            // levels map to red shades.
            return new Dictionary<string, string>
            {
                ["pf_TreeMapNodeRise3"] = BrushKeys.Green4,
                ["pf_TreeMapNodeRise2"] = BrushKeys.Green3,
                ["pf_TreeMapNodeRise1"] = BrushKeys.Green2,
                ["pf_TreeMapNodeData"] = BrushKeys.Gray5,
                ["pf_TreeMapNodeFall1"] = BrushKeys.Red2,
                ["pf_TreeMapNodeFall2"] = BrushKeys.Red3,
                ["pf_TreeMapNodeFall3"] = BrushKeys.Red4
            };
        }   

        public void Test()
        {
            List<TreeNodeViewModel> treeMapData = new List<TreeNodeViewModel>();

            TreeNodeModel designData1 = new TreeNodeModel() { Name = "A", NodeValue = 6, NodeWeight = 60000 };

            TreeNodeModel designData2 = new TreeNodeModel() { Name = "B", NodeValue = 6, NodeWeight = 60000 };

            TreeNodeModel designData3 = new TreeNodeModel() { Name = "C", NodeValue = 4, NodeWeight = 40000 };

            TreeNodeModel designData4 = new TreeNodeModel() { Name = "D", NodeValue = 3, NodeWeight = 30000 };

            TreeNodeModel designData5 = new TreeNodeModel() { Name = "E", NodeValue = 2, NodeWeight = 20000 };

            TreeNodeModel designData6 = new TreeNodeModel() { Name = "F", NodeValue = 2, NodeWeight = 20000 };

            TreeNodeModel designData7 = new TreeNodeModel() { Name = "G", NodeValue = 1, NodeWeight = 10000 };


            treeMapData.Add(new TreeNodeViewModel() { TreeNodeModel = designData1 });
            treeMapData.Add(new TreeNodeViewModel() { TreeNodeModel = designData2 });
            treeMapData.Add(new TreeNodeViewModel() { TreeNodeModel = designData3 });

            treeMapData.Add(new TreeNodeViewModel() { TreeNodeModel = designData4 });

            treeMapData.Add(new TreeNodeViewModel() { TreeNodeModel = designData5 });
            treeMapData.Add(new TreeNodeViewModel() { TreeNodeModel = designData6 });
            treeMapData.Add(new TreeNodeViewModel() { TreeNodeModel = designData7 });

            // NodeData is assigned directly on the calling thread and without Rebuild. Each weight
            // is the node's value times 10000.
            NodeData = new TreeNodeData { TreeNodeCollection = treeMapData };
        }
    }
}
