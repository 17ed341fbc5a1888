namespace Privotec.Context
{
    /// <summary>
    /// Values the host sets at start (AppMain setters).
    /// </summary>
    public interface IAppInfo
    {
        string AppId { get; }
        int AppDPI { get; }
        string Version { get; }
        string AppTheme { get; }
        string AppDirectory { get; }
        string LogDirectory { get; }
        string UserDirectory { get; }
    }
}
