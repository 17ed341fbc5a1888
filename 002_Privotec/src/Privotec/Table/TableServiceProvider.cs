using Privotec.Context;

namespace Privotec.Table
{
    /// <summary>
    /// The services the tables use: the context (display schemes for cell text and colours).
    /// </summary>
    public class TableServiceProvider
    {
        public static TableServiceProvider Instance { get; } = new TableServiceProvider();

        public IPrivotecContext PrivotecContext { get; set; }

        /// <summary>
        /// The display-scheme manager of the context, or null before the context is set.
        /// </summary>
        public IDisplaySchemeManager DisplaySchemeManager => PrivotecContext?.GetInterface<IDisplaySchemeManager>();
    }
}
