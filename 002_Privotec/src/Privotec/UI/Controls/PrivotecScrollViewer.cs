using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A scroll viewer of the theme.
    /// </summary>
    public class PrivotecScrollViewer : ScrollViewer
    {
    }
}
