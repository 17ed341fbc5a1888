using CommunityToolkit.Mvvm.Messaging.Messages;
using PrefabComponent.Model;

namespace PrefabComponent.Event.IndustryCardEvent
{
    /// <summary>
    /// 数据准备事件
    /// </summary>
    public class DataReadyEvent
    {
    }
}
