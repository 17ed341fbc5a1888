using CommunityToolkit.Mvvm.Messaging.Messages;

namespace PrefabComponent.Event.IndustryCardEvent
{
    /// <summary>
    /// 数据准备事件
    /// </summary>
    public class DataReadyEvent
    {
    }
}
