/*
 * Holds a card's heading model, and SetTitle writes the title into the existing model instance.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model;

namespace PrefabComponent.ViewModel;

public partial class CardHeadViewModel : BaseViewModel
{
    /// <summary>
    /// 卡片标题数据
    /// </summary>
    [ObservableProperty] private CardHeadModel cardHeadData = new CardHeadModel();

    /// <summary>
    /// 设置组件的标题信息
    /// </summary>
    public void SetTitle(string title)
    {
        // This assigns through the backing field, so no change notification for CardHeadData
        // itself is raised here.
        cardHeadData.Title = title;
    }
}
