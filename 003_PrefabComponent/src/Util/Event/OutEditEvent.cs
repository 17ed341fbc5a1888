namespace PrefabComponent.Util.Event;

/// <summary>
///     取消账号模拟编辑模式
/// </summary>
public class OutEditEvent
{
}
