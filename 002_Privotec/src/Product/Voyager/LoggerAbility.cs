/*
 * Bridges the host ILogger onto the static PrivotecLog queue. The constructor names the log file.
 * Each Output call is filtered by the global debug level and by the level lookup table before it
 * is queued.
 */
using Privotec.Core.Interfaces;
using System.Collections.Generic;
using Privotec.Tool;
using LogLevel = Privotec.Core.Interfaces.LogLevel;

namespace Product.Voyager
{
    /// <summary>
    /// Adapts the host logger interface onto PrivotecLog, translating each level through a lookup
    /// table.
    /// </summary>
    class LoggerAbility : ILogger
    {
        public LoggerAbility(string productName)
        {
            // LogFileName is static, so the instance constructed last decides the file for the
            // whole process.
            PrivotecLog.LogFileName = productName;
        }

        private Dictionary<LogLevel, Privotec.Tool.LogLevel> _dictionnaryOfLogLevel = new Dictionary<LogLevel, Privotec.Tool.LogLevel>()
            {
                {LogLevel.Trace, Privotec.Tool.LogLevel.Trace },
                {LogLevel.Info, Privotec.Tool.LogLevel.Info },
                {LogLevel.Warn, Privotec.Tool.LogLevel.Warn },
                {LogLevel.Error, Privotec.Tool.LogLevel.Error },
                {LogLevel.Profiling, Privotec.Tool.LogLevel.Profiling },
            };

        public void Output(LogLevel level, string content)
        {
            Privotec.Tool.LogLevel logLevel;
            // A level passes only when its integer value is at most DebugLogLevel. A level missing
            // from the table is dropped silently.
            if(Privotec.Core.Protocols.Logger.DebugLogLevel >= ((int)level) && _dictionnaryOfLogLevel.TryGetValue(level, out logLevel))
            {
                PrivotecLog.Enquene(logLevel, content);
            }
        }
    }
}
