using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PrefabComponent.Base;
using System.Collections.ObjectModel;

namespace PrefabComponent.Model.TitleBar
{
    public partial class ComboxGroupModel:BaseModel
    {
        /// <summary>
        /// 横向布局
        /// </summary>
        [ObservableProperty]
        private bool isHorizontal = true;

        /// <summary>
        /// 间距
        /// </summary>
        [ObservableProperty]
        private double spacing = 4;

        /// <summary>
        /// 项所有项的集合
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ComboxItemModel> items = new ObservableCollection<ComboxItemModel>();

        /// <summary>
        /// 下拉框配置集合
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ComboxConfigModel> comboxConfigs = new ObservableCollection<ComboxConfigModel>();
    }
}
