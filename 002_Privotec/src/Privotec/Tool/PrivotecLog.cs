using System;
using System.IO;
using System.Text;

namespace Privotec.Tool
{
    /// <summary>
    /// Writes log lines to &lt;log directory&gt;/&lt;LogFileName&gt;.log. The directory is the one the host
    /// set (AppMain.SetHostLogDir); before that, lines are dropped.
    /// </summary>
    public static class PrivotecLog
    {
        private static readonly object _sync = new object();

        public static string LogFileName { get; set; } = "Privotec";

        public static void Enquene(LogLevel level, string content)
        {
            var directory = Product.Voyager.PrivotecContextImpl.GetInstance().AppInfo?.LogDirectory;
            if (string.IsNullOrEmpty(directory))
            {
                return;
            }
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {content}{Environment.NewLine}";
            lock (_sync)
            {
                Directory.CreateDirectory(directory);
                File.AppendAllText(Path.Combine(directory, LogFileName + ".log"), line, Encoding.UTF8);
            }
        }
    }
}
