/*
 * Shows an interpretation of the security the group last cast. Each valid new cast is stored in
 * _security and triggers LoadAsync, which asks InterpretApiService and copies the reply's symbol,
 * industry, businesses and concepts into observable properties for the view. Start also runs
 * LoadAsync, but that does nothing until a cast has arrived.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Business.HotTheme.Model;
using PrefabComponent.Business.HotTheme.Service;
using PrefabComponent.Plugin.Interface;
using Privotec.Core;

namespace PrefabComponent.Business
{
    /// <summary>
    /// The interpretation of the security cast to the panel's group: its industry, best business,
    /// main business and related concepts with their reasons, from InterpretApiService.
    /// </summary>
    public partial class AIInterpretationViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only by OnMessageReceived; while it is null or bad, LoadAsync returns without
        /// asking.
        /// </summary>
        private Security _security;

        [ObservableProperty]
        private string symbol;

        [ObservableProperty]
        private string industryName;

        [ObservableProperty]
        private string optimalBusiness;

        [ObservableProperty]
        private string business;

        /// <summary>
        /// Starts as an empty list and falls back to one, so the view never binds to null.
        /// </summary>
        [ObservableProperty]
        private IReadOnlyList<InterpretConceptData> concepts = new List<InterpretConceptData>();

        public AIInterpretationViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
            // Without a message center no cast can arrive, and the panel never loads.
            if (pluginMessageCenter != null)
            {
                pluginMessageCenter.MessageReceived += OnMessageReceived;
            }
        }

        public override void Start()
        {
            _ = LoadAsync();
        }

        /// <summary>
        /// Asks for the interpretation of the current security; a reply whose outer or inner
        /// status is not 0, or a failed request, clears the panel.
        /// </summary>
        internal async Task LoadAsync()
        {
            if (Security.IsNullOrBad(_security))
            {
                return;
            }

            // A thrown request is logged and leaves response null, so it ends in the same clearing
            // as a failed status.
            InterpretResponse response = null;
            try
            {
                response = await InterpretApiService.QueryInterpretAsync(_security);
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Interpretation request failed: {ex.Message}");
            }

            // Both statuses must be 0. For example, ErrorCode 0 with Result.StatusCode 3 gives
            // null data, and every property below is cleared.
            var data = response?.ErrorCode == 0 && response.Result?.StatusCode == 0 ? response.Result.Data : null;
            Symbol = data?.Symbol;
            IndustryName = data?.Corp?.IndustryName;
            OptimalBusiness = data?.Corp?.OptimalBusiness;
            Business = data?.Corp?.Business;
            Concepts = data?.Corp?.ConceptList ?? new List<InterpretConceptData>();
        }

        private void OnMessageReceived(IPluginMessage message)
        {
            // Skips other message kinds, null or bad securities, and a security equal to the
            // current one, so a repeated cast does not fetch again.
            if (message is CastSecurityMessage cast && !Security.IsNullOrBad(cast.CastSecurity) && cast.CastSecurity != _security)
            {
                _security = cast.CastSecurity;
                _ = LoadAsync();
            }
        }
    }
}
