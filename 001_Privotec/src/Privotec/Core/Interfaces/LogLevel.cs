namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// Level of a message of the writing log.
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
