namespace Privotec.Context
{
    /// <summary>
    /// Values the host sets at start (AppMain setters).
    /// </summary>
    public interface IAppInfo
    {
        int AppDPI { get; }
        string Version { get; }
        string LogDirectory { get; }
    }
}
