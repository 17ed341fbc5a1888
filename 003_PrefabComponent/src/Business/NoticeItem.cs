namespace PrefabComponent.Business
{
    /// <summary>
    /// The notice attached to a merger item; no member of it is read.
    /// </summary>
    internal class NoticeItem
    {
    }
}
