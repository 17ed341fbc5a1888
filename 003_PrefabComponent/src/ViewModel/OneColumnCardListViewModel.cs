/*
 * Exposes a collection of single-column card view models that can be updated in bulk for binding.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model.OneColumnCard;
using PrefabComponent.UI;

namespace PrefabComponent.ViewModel;

/// <summary>
/// 单列数据卡片列表视图模型
/// </summary>
public class OneColumnCardListViewModel : BaseViewModel
{
    /// <summary>
    /// 单列卡片集合
    /// </summary>
    public BulkObservableCollection<OneColumnCardViewModel> CardCollection { get; set; } =
        new BulkObservableCollection<OneColumnCardViewModel>();

    /// <summary>
    /// This override is empty, so refreshing the list does not refresh the cards it holds.
    /// </summary>
    public override void InvalidatePrefab()
    {
    }
}
