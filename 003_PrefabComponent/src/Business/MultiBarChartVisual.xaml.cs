/*
 * Forwards this Border's visibility changes to the multi-bar chart view model set as its data
 * context, and moves that handler whenever the data context is replaced.
 */
using System.Windows;
using System.Windows.Controls;
using PrefabComponent.Business;
using PrefabComponent.Prefab.Component;

namespace PrefabComponent.Business
{
    /// <summary>
    /// 多柱图表Visual
    /// </summary>
    public partial class MultiBarChartVisual : Border
    {
        public MultiBarChartVisual()
        {
            InitializeComponent();

            DataContextChanged += (s, e) =>
            {
                // Detach the old view model so it stops receiving this control's visibility
                // events.
                if (e.OldValue is IndustryStyleMultiBarChartViewModel oldvm)
                {
                    IsVisibleChanged -= oldvm.OnIsVisibleChanged;
                }

                if (e.NewValue is IndustryStyleMultiBarChartViewModel vm)
                {
                    IsVisibleChanged += vm.OnIsVisibleChanged;
                }
            };
        }
    }
}
