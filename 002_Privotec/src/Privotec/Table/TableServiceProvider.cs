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

        public void InitConvert(IColorKeyConverter converter)
        {
            ColorKeyConverter = converter;
        }
    }
}
