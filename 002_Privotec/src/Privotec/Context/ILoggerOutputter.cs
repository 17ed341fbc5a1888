namespace Privotec.Context
{
    /// <summary>
    /// Receives every message that passes the level of the context logger.
    /// </summary>
    public interface ILoggerOutputter
    {
    }
}
