using System.Windows;
using PrefabComponent.Prefab.Component;

namespace PrefabComponent.Business
{
    /// <summary>
    /// The column chart that MultiBarChartVisual shows; it redraws when the visual is shown again.
    /// </summary>
    public class IndustryStyleMultiBarChartViewModel : PrivotecSimpleBarChartViewModel
    {
        public void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is true)
            {
                InvalidatePlot(true);
            }
        }
    }
}
