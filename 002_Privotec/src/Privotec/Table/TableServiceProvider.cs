using Privotec.Context;
using Privotec.Context.DisplayScheme;

namespace Privotec.Table
{
    /// <summary>
    /// What the tables take from the start: the context and the colour-key converter.
    /// </summary>
    public class TableServiceProvider
    {
        public static TableServiceProvider Instance { get; } = new TableServiceProvider();

        public IPrivotecContext PrivotecContext { get; set; }

        public IColorKeyConverter ColorKeyConverter { get; private set; }

        public bool IsInitialized => ColorKeyConverter != null;

        /// <summary>
        /// The display-scheme manager of the context (cell text by field and format), or null
        /// before the context is set.
        /// </summary>
        public IDisplaySchemeManager DisplaySchemeManager => PrivotecContext?.GetInterface<IDisplaySchemeManager>();

        public void InitConvert(IColorKeyConverter converter)
        {
            ColorKeyConverter = converter;
        }
    }
}
