namespace PrefabComponent.Interface
{
    /// <summary>
    /// A chart part that takes its colours from the theme and draws itself again on a theme change.
    /// </summary>
    public interface IThemeColorChanged
    {
        void Replot();
    }
}
