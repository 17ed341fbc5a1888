/*
 * Application metadata record whose properties are public to read but writable only inside this
 * assembly, so other code gets them through the IAppInfo interface as read-only values. The one
 * piece of live state is the current culture: assigning it notifies subscribers, so UI code can
 * react to a language switch.
 */
using Privotec.Context;
using System;

namespace Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext
{
    class AppInfo : IAppInfo
    {
        public string ProductName { get; internal set; }

        public string ProductId { get; internal set; }

        public string AppId { get; internal set; }

        public int AppDPI { get; internal set; }

        public string Description { get; internal set; }

        public string Version { get; internal set; }

        public string Author { get; internal set; }

        public string CopyRight { get; internal set; }

        public string Website { get; internal set; }

        public string Email { get; internal set; }

        public string Telephone { get; internal set; }

        public string AppTheme { get; internal set; }

        public string AppDirectory { get; internal set; }

        public string LogDirectory { get; internal set; }

        public string UserDirectory { get; internal set; }

        public string MainProgram { get; internal set; }

        public string PublicCacheDirectory { get; internal set; }

        private System.Globalization.CultureInfo _currentCulture;

        /// <summary>
        /// Setting this property to a different culture raises CurrentCultureChanged.
        /// </summary>
        public System.Globalization.CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set
            {
                // The static Equals handles null on either side and compares by value, so
                // assigning an equal culture again raises nothing.
                if (Equals(_currentCulture, value)) return;
                _currentCulture = value;
                // The field is set before the event fires, so a handler that reads CurrentCulture
                // sees the new value. When no handler is subscribed, the call is skipped.
                CurrentCultureChanged?.Invoke(value);
            }
        }

        public event Action<System.Globalization.CultureInfo> CurrentCultureChanged;
    }
}
