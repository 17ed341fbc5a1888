using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.Model
{
    /// <summary>
    /// 事件时间轴
    /// </summary>
    public partial class TimelineEventModel : Base.BaseViewModel
    {
        /// <summary>
        /// id
        /// </summary>
        [ObservableProperty]
        string id;

        /// <summary>
        /// 时间
        /// </summary>
        [ObservableProperty]
        string time;

        /// <summary>
        /// url 可以再title上面显示的链接
        /// </summary>
        [ObservableProperty]
        string url;

        /// <summary>
        /// 描述
        /// </summary>
        [ObservableProperty]
        string description;

        /// <summary>
        /// 额外信息
        /// </summary>
        [ObservableProperty]
        string extendedText;

        /// <summary>
        /// 是否需要高亮，常用与log打印匹配字体
        /// </summary>
        [ObservableProperty]
        bool isHeightLight;

        /// <summary>
        /// 是否显示Url在时间位置
        /// </summary>
        [ObservableProperty]
        bool isShowUrl;
    }
}
