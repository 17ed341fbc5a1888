namespace PrefabComponent.Util.Event;

//进入账号模拟编辑模式
public class InEditEvent
{
}
