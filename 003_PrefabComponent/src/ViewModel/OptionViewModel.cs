/*
 * Describes one option panel: its current items, its default items, and layout and brush keys for
 * the grid the items are shown in. SetDefault stores the default list, and SetCurrent queues a
 * replacement of the current list on the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;
using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{
    public partial class OptionViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound list of items on display; replaced as a whole through SetCurrent rather than
        /// edited in place, so the view gets a change notification.
        /// </summary>
        [ObservableProperty]
        private List<OptionItemViewModel> optionCurrent = new List<OptionItemViewModel>();

        /// <summary>
        /// Public field that SetDefault overwrites; Restore in the settings model copies from it.
        /// </summary>
        public List<OptionItemViewModel> OptionDeafault = new List<OptionItemViewModel>();
        /// <summary>
        /// 列显示个数
        /// </summary>
        [ObservableProperty]
        private int column = 2;
        /// <summary>
        /// 分割线所在排数
        /// </summary>
        [ObservableProperty]
        private int splitRow = 3;

        [ObservableProperty]
        private Thickness itemMargin = new Thickness(4, 2, 4, 2);
        [ObservableProperty]
        private bool isShowSplitLine;

        [ObservableProperty]
        private bool dragable;

        [ObservableProperty]
        private string iconGeometryKey;
        [ObservableProperty]
        private string normalBackgroundKey;
        [ObservableProperty]
        private string hoverBackgroundKey;
        [ObservableProperty]
        private string normalBorderBrushKey;
        [ObservableProperty]
        private string hoverBorderBrushKey;

        [ObservableProperty]
        private string hoverForegroundKey;
        [ObservableProperty]
        private string normalForegroundKey;


        /// <summary>
        /// Stores the caller's list itself, not a copy.
        /// </summary>
        public void SetDefault(List<OptionItemViewModel> optionDefault)
        {
            OptionDeafault = optionDefault;
        }

        public void SetCurrent(List<OptionItemViewModel> optionCurrent)
        {
            // BeginInvoke queues the assignment and returns at once, so OptionCurrent still holds
            // the old list right after this call; passing the same list instance raises no change
            // notification.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => OptionCurrent = optionCurrent));
        }
    }
}
