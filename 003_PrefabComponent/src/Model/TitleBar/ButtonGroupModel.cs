using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using System.Collections.ObjectModel;
using System.Reflection.Metadata;
using System.Security.Cryptography;
using System.Windows;

namespace PrefabComponent.Model.TitleBar
{
    /// <summary>
    /// 按钮组模型
    /// </summary>
    public partial class ButtonGroupModel : BaseModel
    {
        /// <summary>
        /// 是否水平排列
        /// </summary>
        [ObservableProperty]
        private bool _isHorizontal = true;

        /// <summary>
        /// 按钮间距
        /// </summary>
        [ObservableProperty]
        private double _spacing = 4;

        /// <summary>
        /// 是否统一尺寸
        /// </summary>
        [ObservableProperty]
        private bool _uniformSize = true;

        /// <summary>
        /// 是否显示工具提示
        /// </summary>
        [ObservableProperty]
        private bool _showTooltips = true;

        /// <summary>
        /// 声明按钮组样式字段
        /// </summary>
        [ObservableProperty]
        private string _groupStyle = "Default";

        /// <summary>
        /// 按钮集合
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ButtonItemModel> _items = new();
    }
}
