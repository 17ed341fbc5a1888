namespace PrefabComponent.Interfaces.TitleBar
{
    /// <summary>
    /// Marks a group of buttons of a title bar.
    /// </summary>
    public interface IButtonGroup
    {
    }
}
