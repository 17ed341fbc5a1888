using System;
using System.Globalization;

namespace Privotec.Context
{
    /// <summary>
    /// Values the host sets at start (AppMain setters).
    /// </summary>
    public interface IAppInfo
    {
        string ProductName { get; }
        string ProductId { get; }
        string AppId { get; }
        int AppDPI { get; }
        string Description { get; }
        string Version { get; }
        string Author { get; }
        string CopyRight { get; }
        string Website { get; }
        string Email { get; }
        string Telephone { get; }
        string AppTheme { get; }
        string AppDirectory { get; }
        string LogDirectory { get; }
        string UserDirectory { get; }
        string MainProgram { get; }
        string PublicCacheDirectory { get; }
        CultureInfo CurrentCulture { get; set; }
        event Action<CultureInfo> CurrentCultureChanged;
    }
}
