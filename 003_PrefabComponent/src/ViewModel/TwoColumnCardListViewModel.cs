/*
 * Holds a collection of two-column card view models that can be updated in bulk; the refresh
 * override does nothing.
 */
using PrefabComponent.Base;

namespace PrefabComponent.ViewModel;

/// <summary>
/// 双列数据卡片列表视图模型
/// </summary>
public class TwoColumnCardListViewModel : BaseViewModel
{
    
    public BulkObservableCollection<TwoColumnCardViewModel> CardCollection { get; set; } =
        new BulkObservableCollection<TwoColumnCardViewModel>();

    
    public override void InvalidatePrefab()
    {
    }
}
