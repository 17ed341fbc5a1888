using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    /// <summary>
    /// The data of one common bar chart, set through CommonBarChartViewModel.SetData.
    /// </summary>
    public class CommonBarChartItemModel : BaseModel
    {
    }
}
