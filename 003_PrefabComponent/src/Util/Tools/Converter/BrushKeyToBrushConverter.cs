using Privotec.UI.Tools;

namespace PrefabComponent.Util.Tools.Converter
{
    /// <summary>
    /// Turns a brush key into the theme's brush (null when there is none).
    /// </summary>
    public class BrushKeyToBrushConverter : ResourceKeyConverter
    {
    }
}
