namespace Privotec.Tool
{
    /// <summary>
    /// Level of a line of the log file.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Info,
        Warn,
        Error,
        Profiling
    }
}
