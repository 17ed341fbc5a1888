/*
 * Provides the shared logger. Every level method passes its level and text to OutputLog, which
 * compares that level with the global integer DebugLogLevel held on
 * Privotec.Core.Protocols.Logger. The LoggerLevel property reads and writes that same global
 * value, so a change made here is seen by anything else that reads it. Outputters are kept in a
 * set, so registering the same instance twice stores it once.
 */
using System.Collections.Generic;

namespace Privotec.Context
{
    /// <summary>
    /// 因为多个地方会调用Logger，因此需要实现logger。
    /// </summary>
    class Logger : Util.Singleton<Logger>, ILogger, IPrivotecInterface
    {
        #region implementation of interface ILogger

        public void Debug(string content)
        {
            OutputLog(LoggerLevel.Debug, content);
        }

        public void Error(string content)
        {
            OutputLog(LoggerLevel.Fatal, content);
        }

        public void Fatal(string content)
        {
            OutputLog(LoggerLevel.Fatal, content);
        }

        public void Info(string content)
        {
            OutputLog(LoggerLevel.Info, content);
        }

        public void Prompt(string content)
        {
            OutputLog(LoggerLevel.Prompt, content);
        }

        public void Warning(string content)
        {
            OutputLog(LoggerLevel.Warning, content);
        }

        public LoggerLevel LoggerLevel
        {
            // The stored int is cast back to the enum, so the enum's numeric values are what the
            // global level holds.
            get => (LoggerLevel)Privotec.Core.Protocols.Logger.DebugLogLevel;
            set
            {
                // A value missing from the dictionary leaves the global level untouched; a found
                // one stores the int of the value it maps to.
                if(_dictionnaryOfLogLevel.TryGetValue(value, out var tempValue))
                {
                    Privotec.Core.Protocols.Logger.DebugLogLevel = (int)tempValue;
                }
            }
        }

        public void RegisterOutputter(ILoggerOutputter outputter/*输出日志*/)
        {
            _outputters.Add(outputter);
        }

        public void UnRegisterOutputter(ILoggerOutputter outputter)
        {
            _outputters.Remove(outputter);
        }

        #endregion

        #region private methods & fields

        /// <summary>
        /// This static table is shared by the LoggerLevel setter and OutputLog, and its keys decide
        /// which values the setter accepts.
        /// </summary>
        static Dictionary<LoggerLevel, LoggerLevel> _dictionnaryOfLogLevel = new Dictionary<LoggerLevel, LoggerLevel>()
        {
            {LoggerLevel.Fatal, LoggerLevel.Fatal },
            {LoggerLevel.Warning, LoggerLevel.Fatal },
            {LoggerLevel.Info, LoggerLevel.Fatal },
            {LoggerLevel.Prompt, LoggerLevel.Fatal },
            {LoggerLevel.Debug, LoggerLevel.Fatal },
        };

        private void OutputLog(LoggerLevel level, string content)
        {
            // A message passes when the global number is at least the message level's number, so a
            // larger global value lets more levels through.
            if (Privotec.Core.Protocols.Logger.DebugLogLevel >= (int)level)
            {
                _dictionnaryOfLogLevel.TryGetValue(level, out var maped);
            }
        }

        /// <summary>
        /// Because this is a HashSet, adding a duplicate is ignored, and removing an outputter that
        /// was never registered returns false without throwing.
        /// </summary>
        private HashSet<ILoggerOutputter> _outputters = new HashSet<ILoggerOutputter>();//具体实现ILoggerOutputter，定义如何实现日志输出打印

        #endregion
    }
}
