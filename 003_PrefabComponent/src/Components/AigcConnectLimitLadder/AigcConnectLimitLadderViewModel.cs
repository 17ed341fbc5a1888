/*
 * Builds a limit-up ladder from A shares. A pipeline asks for the top 100 sorted descending by the
 * rise-limit field, parses that sort, merges the securities, asks for their names and maps each
 * sort entry to a ladder item. Start starts the pipeline, refreshes at once and registers a
 * 60-second timer whose callback refreshes again; Stop unregisters the timer and stops the
 * pipeline. Each refresh runs on a new ProcessContext and then groups the mapped items into
 * Levels, which the view binds to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Orchestrator;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using Privotec.Core;
using Privotec.Core.Interfaces.Reponse;
using Privotec.DataModel.Business;

namespace PrefabComponent.Components.AigcConnectLimitLadder
{
    /// <summary>
    /// The limit-up ladder (连板天梯): A shares ranked by their run of limit-up boards, one rung
    /// per board count. The data runs through an Orchestrator pipeline: sort request, parse, name
    /// request, map to ladder items.
    /// </summary>
    public partial class AigcConnectLimitLadderViewModel : BaseViewModel, ITimerCallBackSettable
    {
        /// <summary>
        /// Context keys: the sort result that the mapping reads, the name reply that GetName reads,
        /// and the mapped items that RefreshAsync reads.
        /// </summary>
        internal const string SortKey = "RiseResult";
        internal const string NameKey = "NameResult";
        internal const string ItemsKey = "LadderItems";

        /// <summary>
        /// How many stocks of the ranking are asked for.
        /// </summary>
        private const int RankCount = 100;

        private const int RefreshSeconds = 60;

        private readonly Pipeline _pipeline = new Pipeline();

        [ObservableProperty]
        private IReadOnlyList<AigcConnectLimitLadderLevel> levels = new List<AigcConnectLimitLadderLevel>();

        public AigcConnectLimitLadderViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
            // The sorted field's values become each item's Boards, and DataType int matches that
            // property's type.
            var sortConfig = new SortDataConfig
            {
                Block = Blocks.sh_sz_a,
                // The field of the boards-up-for-days index (see DataApiFieldMapper).
                Field = QuoteFields.RiseLimitState,
                Order = SortOrder.desc,
                Count = RankCount,
                ContextKey = SortKey,
                DataType = typeof(int)
            };
            // Takes its securities from the context, not from a list in this config.
            var nameConfig = new RealtimeDataConfig
            {
                UseContextSecurities = true,
                ContextKey = NameKey,
                Fields = { new QuoteInfo { Field = QuoteFields.security_name, DataType = typeof(string) } }
            };
            // The Name selector calls GetName while the mapping runs, so the name reply must
            // already be in the context by then.
            var mappings = new List<MappingConfig<SortData, AigcConnectLimitLadderItem>>
            {
                new() { TargetPropertyPath = nameof(AigcConnectLimitLadderItem.Security), ValueSelector = s => s.Security },
                new() { TargetPropertyPath = nameof(AigcConnectLimitLadderItem.Boards), ValueSelector = s => s.FieldData },
                new() { TargetPropertyPath = nameof(AigcConnectLimitLadderItem.Name), ValueSelector = s => GetName(s.Security) }
            };
            // The mapping reads SortKey from the sort steps and, through GetName, NameKey from the
            // realtime step, so this order must hold.
            _pipeline.AddStep(new RequestSortDataStep(sortConfig));
            _pipeline.AddStep(new ParseSortDataStep(sortConfig));
            _pipeline.AddStep(new MergeSecurityStep());
            _pipeline.AddStep(new RequestRealtimeDataStep(nameConfig));
            _pipeline.AddStep(new MappingDataStep<SortData, AigcConnectLimitLadderItem>(mappings, SortKey, ItemsKey));
        }

        public override void Start()
        {
            _pipeline.Start();
            _ = RefreshAsync();
            PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, RefreshSeconds);
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
            _pipeline.Stop();
        }

        public void TimerElapedCallBack()
        {
            _ = RefreshAsync();
        }

        /// <summary>
        /// Runs the pipeline on a fresh context (the steps add to what a context holds) and groups
        /// the stocks with at least one board into rungs, the longest run first.
        /// </summary>
        internal async Task RefreshAsync()
        {
            // A new context for each run keeps one refresh's results apart from the last. GetName
            // reads this same context during the mapping.
            _pipeline.Context = new ProcessContext();
            try
            {
                await _pipeline.ExecuteAsync();
            }
            catch (Exception ex)
            {
                // On failure, Levels keeps the rungs from the previous refresh.
                PrefabLogger?.Error($"Limit-up ladder request failed: {ex.Message}");
                return;
            }

            // If no items were mapped, the list is empty and so is Levels.
            var items = _pipeline.Context.GetSharedData<List<AigcConnectLimitLadderItem>>(ItemsKey) ?? new List<AigcConnectLimitLadderItem>();
            // Example: boards 3, 1, 3 and 0 give a rung of 3 with two stocks, then a rung of 1.
            // The stock with 0 boards is dropped.
            Levels = items.Where(i => i.Boards > 0)
                .GroupBy(i => i.Boards)
                .OrderByDescending(g => g.Key)
                .Select(g => new AigcConnectLimitLadderLevel(g.Key, g.ToList()))
                .ToList();
        }

        private string GetName(Security security)
        {
            // Null when the name reply or the name is missing, so an item's Name can be null.
            return _pipeline.Context.GetSharedData<IRealtimeReplyData>(NameKey)?.GetStringValue(security, QuoteFields.security_name);
        }
    }
}
