using Privotec.Tool;

namespace Privotec.Core.Protocols
{
    /// <summary>
    /// Shared log level and log of the protocol layer. A message of a level above DebugLogLevel
    /// is not written.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Highest level written (0 Trace ... 4 Profiling of LogLevel).
        /// </summary>
        public static int DebugLogLevel { get; set; } = (int)LogLevel.Error;

        public static void Info(string content, bool flag = false)
        {
            Write(LogLevel.Info, content);
        }

        public static void Error(string content, bool flag = false)
        {
            Write(LogLevel.Error, content);
        }

        private static void Write(LogLevel level, string content)
        {
            if (DebugLogLevel >= (int)level)
            {
                PrivotecLog.Enquene(level, content);
            }
        }
    }
}
