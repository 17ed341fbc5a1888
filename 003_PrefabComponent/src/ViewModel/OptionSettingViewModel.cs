/*
 * Backs a dialog for choosing options, with one list of available items and one of selected items,
 * each held in its own OptionViewModel. Restore pushes each list's default items back into its
 * current items, and InvalidatePrefab reassigns the current items to themselves. SaveConfig dumps
 * every public instance property to indented JSON. Updates go through OptionViewModel.SetCurrent,
 * so they are applied later on the UI thread rather than when these methods return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using PrefabComponent.Base;
using PrefabComponent.Model;

namespace PrefabComponent.ViewModel
{
    public partial class OptionSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// 恢复默认文案
        /// </summary>
        public string RestoreKey { get; set; } = "SettingDialog.Restore";
        /// <summary>
        /// 保存文案
        /// </summary>
        public string SaveKey { get; set; } = "ShowImportWindows.confirm";
        /// <summary>
        /// 取消文案
        /// </summary>
        public string CancelKey { get; set; } = "ShowImportWindows.cancel";
        /// <summary>
        /// Title keys for the available and selected panels have no default, unlike the other text
        /// keys here.
        /// </summary>
        [ObservableProperty]
        string availableTitleKey;
        [ObservableProperty]
        string selectedTitleKey;
        /// <summary>
        /// 标题
        /// </summary>
        public string TitleKey { get; set; } = "GridFieldView.KeyDataSettingTitle";
        /// <summary>
        /// 窗体宽度
        /// </summary>
        public double Width { get; set; } = 450;
        /// <summary>
        /// 窗体高度
        /// </summary>
        public double Height { get; set; } = 430;

        /// <summary>
        /// Left-hand pool of items the user can pick from; its items and defaults are filled in by
        /// the caller.
        /// </summary>
        [ObservableProperty]
        private OptionViewModel availableData = new OptionViewModel();

        [ObservableProperty]
        private OptionViewModel selectedData = new OptionViewModel();

        /// <summary>
        /// A public field rather than a property, so SaveConfig does not include it.
        /// </summary>
        public Action<List<object>, List<object>> OptionChanged;

        /// <summary>
        /// 目标选项过少时的文案
        /// </summary>
        public string MiniLimitPromptKey { get; set; } = "ChartGroupWidget.MoreLessLimmitBySix";
        /// <summary>
        /// 恢复默认设置
        /// </summary>
        public void Restore()
        {
            // ToList makes a new list each time, so the current items never share a reference with
            // the defaults and later edits leave the defaults intact.
            availableData.SetCurrent(availableData.OptionDeafault.ToList());
            selectedData.SetCurrent(selectedData.OptionDeafault.ToList());
        }
        /// <summary>
        /// Serializes every public instance property, including AvailableData and SelectedData with
        /// their nested items, keyed by property name.
        /// </summary>
        public string SaveConfig()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            var type = this.GetType();
            // Reflection returns properties only, not fields, so OptionChanged and OptionDeafault
            // on the nested models are left out.
            var propertyInfos = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (var info in propertyInfos)
            {
                var value = info.GetValue(this);
                result.Add(info.Name, value);
            }
            return JsonConvert.SerializeObject(result, Formatting.Indented);
        }

        public override void InvalidatePrefab()
        {
            // Passing a fresh copy of the current list gives the property a new reference, so the
            // generated setter raises a change notification and bound views refresh.
            availableData.SetCurrent(availableData.OptionCurrent.ToList());
            selectedData.SetCurrent(selectedData.OptionCurrent.ToList());
        }
    }
}
