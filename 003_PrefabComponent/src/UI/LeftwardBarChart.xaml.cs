/*
 * Scrolls the chart's list view back to its first item when the view's current item changes and
 * the LeftwardBarChartViewModel data context has IsScrollTop raised. The flag is cleared as it is
 * consumed, so each request scrolls only once.
 */
using Privotec.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PrefabComponent.Base;
using PrefabComponent.ViewModel;

namespace PrefabComponent.UI
{
    /// <summary>
    /// LeftwardBarChart.xaml 的交互逻辑
    /// </summary>
    public partial class LeftwardBarChart : BasePrefab
    {
        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HorizontalBarItem hBarItem)
            {
                hBarItem.InvalidateVisual();
            }
        }

        public LeftwardBarChart()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent, because the _listView field is only assigned
            // while the markup loads.
            _listView.Items.CurrentChanged += OnItemsCurrentChanged;
        }

        private void OnItemsCurrentChanged(object sender, EventArgs e)
        {
            // The count check guarantees that Items[0] exists before ScrollIntoView is called.
            if (_listView.Items?.Count > 0 && DataContext is LeftwardBarChartViewModel viewModel)
            {
                if (viewModel.IsScrollTop)
                {
                    // Cleared before scrolling so that later current-item changes don't pull the
                    // list back to the top again.
                    viewModel.IsScrollTop = false;               
                    _listView.ScrollIntoView(_listView.Items[0]);
                }
            }
        }

        public override void HandleThemeColorChanged()
        {
        }
    }
}
