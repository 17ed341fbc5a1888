/*
 * When the view loads, it copies the view model's chosen indicators into the list's selection.
 * Later selection changes by the user go back to the view model as one ChangeSelection call per
 * indicator added or removed. The _syncing flag keeps these two directions apart.
 */
using System.Windows.Controls;
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.ViewModel;

namespace PrefabComponent.UI
{
    /// <summary>
    /// The indicator list (the chosen ones selected) beside the charts of the chosen indicators.
    /// </summary>
    public partial class MultiIndicatorOverlayAnalysisView : BasePrefab
    {
        /// <summary>
        /// This flag is set while SelectChosen edits the selection, so the SelectionChanged handler
        /// does not send those changes back. Without it, the Clear would report every chosen
        /// indicator as deselected.
        /// </summary>
        private bool _syncing;

        public MultiIndicatorOverlayAnalysisView()
        {
            InitializeComponent();
            Loaded += (s, e) => SelectChosen();
        }

        private MultiIndicatorOverlayAnalysisViewModel ViewModel => DataContext as MultiIndicatorOverlayAnalysisViewModel;

        private void SelectChosen()
        {
            _syncing = true;
            IndicatorList.SelectedItems.Clear();
            // Every list item must be a ChartSeriesConfig, or the cast in this loop throws. With
            // no view model, IsSelected yields null, which is not true, so nothing is selected.
            foreach (ChartSeriesConfig config in IndicatorList.Items)
            {
                if (ViewModel?.IsSelected(config) == true)
                {
                    IndicatorList.SelectedItems.Add(config);
                }
            }
            _syncing = false;
        }

        private void IndicatorList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_syncing || ViewModel == null)
            {
                return;
            }
            // For example, picking 封板率 and dropping 涨停数 in one change sends a true call for
            // CloseRatio, then a false one for LimitUp.
            foreach (ChartSeriesConfig config in e.AddedItems)
            {
                ViewModel.ChangeSelection(new IndicatorSelectionChangedEventArgs { SeriesName = config.SeriesName, FieldName = config.FieldName, IsSelected = true });
            }
            foreach (ChartSeriesConfig config in e.RemovedItems)
            {
                ViewModel.ChangeSelection(new IndicatorSelectionChangedEventArgs { SeriesName = config.SeriesName, FieldName = config.FieldName, IsSelected = false });
            }
        }
    }
}
