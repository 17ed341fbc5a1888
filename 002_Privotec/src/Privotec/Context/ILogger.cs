namespace Privotec.Context
{
    /// <summary>
    /// Log of the panels.
    /// </summary>
    public interface ILogger : IPrivotecInterface
    {
        LoggerLevel LoggerLevel { get; set; }
        void Debug(string content);
        void Error(string content);
        void Fatal(string content);
        void Info(string content);
        void Prompt(string content);
        void Warning(string content);
        void RegisterOutputter(ILoggerOutputter outputter);
        void UnRegisterOutputter(ILoggerOutputter outputter);
    }
}
