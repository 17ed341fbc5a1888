using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ModuleRuntime
{
    /// <summary>
    /// Diagnostics of the running library, opened by the host's global event "OpenPrivotecUI":
    /// a tool window that lists the open windows, the loaded resource dictionaries and the memory.
    /// </summary>
    public class RuntimeMonitor
    {
        public static RuntimeMonitor Current { get; } = new RuntimeMonitor();

        private Window _window;

        public void OpenUIToolWindow()
        {
            var app = Application.Current;
            if (app == null)
            {
                return;
            }
            var lines = new[] { $"Memory: {Process.GetCurrentProcess().WorkingSet64 / 1024 / 1024} MB", "Windows:" }
                .Concat(app.Windows.OfType<Window>().Select(w => $"  {w.GetType().Name} \"{w.Title}\" {w.ActualWidth}x{w.ActualHeight} {w.Visibility}"))
                .Concat(new[] { "Resource dictionaries:" })
                .Concat(app.Resources.MergedDictionaries.Select(d => $"  {d.Source}"));
            if (_window == null || !_window.IsLoaded)
            {
                _window = new Window { Title = "Privotec UI tool", Width = 600, Height = 400 };
            }
            _window.Content = new TextBox { Text = string.Join(Environment.NewLine, lines), IsReadOnly = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            _window.Show();
            _window.Activate();
        }
    }
}
