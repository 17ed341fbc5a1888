namespace Privotec.Core
{
    /// <summary>
    /// Sort direction; asc and desc are other names of Asced and Decending.
    /// </summary>
    public enum SortOrder
    {
        Asced = 0,
        Decending = 1,
        asc = Asced,
        desc = Decending
    }
}
