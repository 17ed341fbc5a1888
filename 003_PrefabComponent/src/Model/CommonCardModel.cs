using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    /// <summary>
    /// The card model of CommonBarChartViewModel; ChartData raises a change notice when replaced.
    /// </summary>
    public partial class CommonCardModel : BaseModel
    {
        [ObservableProperty]
        private CommonBarChartItemModel chartData;
    }
}
