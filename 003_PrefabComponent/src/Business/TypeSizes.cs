namespace PrefabComponent.Business
{
    /// <summary>
    /// Size step of a key/value wrap (font and icon sizes of AcrossWrap).
    /// </summary>
    public enum TypeSizes
    {
        Small,
        Medium,
        Large
    }
}
