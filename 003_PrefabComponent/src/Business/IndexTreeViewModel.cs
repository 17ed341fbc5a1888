using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Model;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.ViewModel;
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Util;

namespace PrefabComponent.Business
{
    /// <summary>
    /// Heat map of the members of a block (by default the config's A-share or Hong Kong blocks,
    /// IndexTreeConfigModel): one tile per member, coloured by its rise percentage and sized by
    /// the size of that move, refreshed every 60 s by the global timer. The view is UI/HeatMap.
    /// </summary>
    public class IndexTreeViewModel : TreeMapViewModel, ITimerCallBackSettable
    {
        /// <summary>
        /// The most tiles asked for: the first of the block's members by rise percentage.
        /// </summary>
        private const int MaxNodeCount = 50;

        private IndexTreeConfigModel _config = new IndexTreeConfigModel();

        private Block _block;

        public IndexTreeViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
        {
            LoadConfig(pluginSetting?.PluginSetting);
        }

        public override void LoadConfig(string config)
        {
            if (!string.IsNullOrEmpty(config))
            {
                _config = JsonHelper.DeserializeObjectByString<IndexTreeConfigModel>(config) ?? new IndexTreeConfigModel();
            }
            // Index 0 picks the A-share blocks, any other the Hong Kong blocks.
            var id = _config.Index == 0 ? _config.HSBlockID : _config.HKBlockID;
            _block = new[] { Blocks.ths_hszs_bk, Blocks.HK_THS }.FirstOrDefault(b => b.id == id, new Block(id, string.Empty));
        }

        /// <summary>
        /// Shows the members of this block instead of the configured one.
        /// </summary>
        public void SetBlock(Block block)
        {
            _block = block;
            _ = RequestDataAsync();
        }

        /// <summary>
        /// Sorts the block's members by rise percentage, then reads their names; the tiles are
        /// replaced as a whole. No accessor or no member leaves the tiles as they were.
        /// </summary>
        public async Task<bool> RequestDataAsync()
        {
            if (DataAccessor == null)
            {
                return false;
            }
            try
            {
                var sort = await DataAccessor.RequestSortDataAsync(DataAccessor.ParameterFactory.Sort.Create(_block, QuoteFields.rise_percentage, SortOrder.desc, 0, MaxNodeCount));
                var securities = sort?.securities?.ToList();
                if (securities == null || securities.Count == 0)
                {
                    return false;
                }
                var names = await DataAccessor.RequestRealtimeDataAsync(DataAccessor.ParameterFactory.Realtime.Create(securities, new[] { QuoteFields.security_name }));
                var nodes = new List<TreeNodeViewModel>(securities.Count);
                foreach (var security in securities)
                {
                    var rise = sort.GetDoubleValue(security, QuoteFields.rise_percentage);
                    var name = names?.GetStringValue(security, QuoteFields.security_name);
                    var node = new TreeNodeModel
                    {
                        Name = string.IsNullOrEmpty(name) ? security.Code : name,
                        NodeValue = double.IsNaN(rise) ? 0 : rise,
                        // As in the hot-block map: a fall and a rise of the same size get equal area.
                        NodeWeight = double.IsNaN(rise) ? 0 : Math.Abs(rise),
                        Extension = security.ToString(),
                    };
                    nodes.Add(new TreeNodeViewModel { TreeNodeModel = node });
                }
                NodeData = new TreeNodeData { TreeNodeCollection = nodes, Rebuild = true };
                return true;
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error("IndexTree request error " + ex.Message);
            }
            return false;
        }

        public void TimerElapedCallBack()
        {
            _ = RequestDataAsync();
        }

        public override void Start()
        {
            _ = RequestDataAsync();
            PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, 60);
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }
    }
}
