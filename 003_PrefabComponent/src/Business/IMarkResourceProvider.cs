namespace PrefabComponent.Business
{
    /// <summary>
    /// Resource keys of the mark grid and the mark menus, handed in by the caller of MarkHelper.
    /// </summary>
    public interface IMarkResourceProvider
    {
        string GetColorMarkPathKey(bool isEmpty);
        string GetColorMarkBrushKey(string colorResource);
        string GetNumberMarkImage(int number);
        string GetVisibleIcon(bool isVisible);
        string GetMenuTextKey(string key);
        string GetColumnHeader(string key);
    }
}
