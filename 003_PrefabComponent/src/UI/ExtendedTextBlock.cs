using System.Windows.Controls;

namespace PrefabComponent.UI
{
    /// <summary>
    /// The text block of a MultiTags key; a TextBlock, so the theme extensions (SetForegroundKey) apply.
    /// </summary>
    public class ExtendedTextBlock : TextBlock
    {
    }
}
