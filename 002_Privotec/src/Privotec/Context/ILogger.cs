namespace Privotec.Context
{
    /// <summary>
    /// Log of the panels.
    /// </summary>
    public interface ILogger : IPrivotecInterface
    {
        void Debug(string content);
        void Error(string content);
        void Info(string content);
        void Warning(string content);
    }
}
