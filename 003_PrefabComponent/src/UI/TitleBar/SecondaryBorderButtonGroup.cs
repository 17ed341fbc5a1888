namespace PrefabComponent.UI.TitleBar
{
    /// <summary>
    /// Button group shown in the secondary bordered style.
    /// </summary>
    public class SecondaryBorderButtonGroup : IconButtonGroup
    {
    }
}
