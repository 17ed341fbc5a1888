/*
 * Pairs two option panels, available and selected: a click removes an item from one panel, and
 * that panel's ItemCommand adds it to the other. Only the selected panel raises the minimum-count
 * tip. Titles, button texts and the tip key come from an OptionSettingViewModel when it becomes
 * the DataContext. Save reports both tag lists through OptionChanged when anything changed and
 * then calls SaveCommend. Cancel reports them only if CancleConfirmCommend returns true, and then
 * calls CancleAfterCommend.
 */
using Privotec.UI.Attach;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace PrefabComponent.UI
{
    /// <summary>
    /// OptionSetting.xaml 的交互逻辑
    /// </summary>
    public partial class OptionSetting : BasePrefab
    {
        /// <summary>
        /// Text key for the minimum-count tip; while it is null or empty, a refused click shows
        /// nothing.
        /// </summary>
        private string _midtipKey;
        /// <summary>
        /// Set by Restore and never cleared here, so IsChanged stays true afterwards.
        /// </summary>
        private bool _isRestore;

        public Action SaveCommend;
        public Func<bool> CancleConfirmCommend;
        public Action CancleAfterCommend;

        public OptionSetting()
        {
            InitializeComponent();

            // Each panel feeds the other, so an item moves across in one click; the available
            // panel has no ShowMidTip and so never shows the tip.
            _availableOption.ItemCommand = item => _selectedOptions.AddOptionItem(item);
            _selectedOptions.ItemCommand = item => _availableOption.AddOptionItem(item);
            _selectedOptions.ShowMidTip = ShowMidTip;

            DataContextChanged += OnOptionDataContextChanged;
        }

        private void ShowMidTip()
        {
            if (string.IsNullOrEmpty(_midtipKey) == false)
            {
                var midTip = new MildTip(this)
                {
                    DirectionType = DirectionType.CenterTop,
                    TextKey = _midtipKey,
                    TipTypeKey = TipIconType.Info,
                    CloseType = Privotec.UI.Controls.BubbleCloseType.Total,
                };
                midTip.OpenTip();
            }
        }

        private void OnOptionDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(e.NewValue is OptionSettingViewModel optionSettingViewModel))
                return;

            _availableTitle.SetTextKey(optionSettingViewModel.AvailableTitleKey);
            _selectedTitle.SetTextKey(optionSettingViewModel.SelectedTitleKey);
            _restoreButton.SetContentKey(optionSettingViewModel.RestoreKey);
            _saveButton.SetContentKey(optionSettingViewModel.SaveKey);
            _cancleButton.SetContentKey(optionSettingViewModel.CancelKey);

            _midtipKey = optionSettingViewModel.MiniLimitPromptKey;
        }

        /// <summary> 本次操作是否对可供选中项或已选中项进行了更改 </summary>
        public bool IsChanged => _isRestore || _availableOption.IsChanged || _selectedOptions.IsChanged;

        /// <summary> 返回可供选中的tag值集合 </summary>
        public List<object> GetAvailableItems()
        {
            return _availableOption.GetOptionItems();
        }

        /// <summary> 返回已选中的tag值集合 </summary>
        public List<object> GetSelectedItems()
        {
            return _selectedOptions.GetOptionItems();
        }

        private void RestoreButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is OptionSettingViewModel optionSettingViewModel))
                return;

            _isRestore = true;
            optionSettingViewModel.Restore();
        }

        private void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is OptionSettingViewModel optionSettingViewModel))
                return;

            // Tag lists are reported only when a restore, a drag or a click removal happened;
            // SaveCommend runs either way.
            if (IsChanged)
                optionSettingViewModel.OptionChanged?.Invoke(GetAvailableItems(), GetSelectedItems());
            SaveCommend?.Invoke();
        }

        private void CancleButtonClick(object sender, RoutedEventArgs e)
        {
            // If the DataContext is not the view model, nothing runs, not even CancleAfterCommend.
            if (!(DataContext is OptionSettingViewModel optionSettingViewModel))
                return;

            if (IsChanged)
            {
                // A missing confirm callback counts as false, so the changes are not reported.
                if (CancleConfirmCommend?.Invoke() ?? false)
                    optionSettingViewModel.OptionChanged?.Invoke(GetAvailableItems(), GetSelectedItems());
            }
            CancleAfterCommend?.Invoke();
        }
    }
}
