namespace Privotec.Context
{
    /// <summary>
    /// Level of a message of the context logger.
    /// </summary>
    public enum LoggerLevel
    {
        Debug,
        Fatal,
        Info,
        Prompt,
        Warning
    }
}
