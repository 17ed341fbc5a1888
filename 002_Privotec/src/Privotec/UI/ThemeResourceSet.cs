namespace Privotec.UI
{
    /// <summary>
    /// Indexes the theme resources of one kind by key; a missing key or a resource of another
    /// kind gives the default of T.
    /// </summary>
    public class ThemeResourceSet<T>
    {
        public T this[string key]
        {
            get
            {
                return Theme.FindResource(key) is T value ? value : default;
            }
        }
    }
}
