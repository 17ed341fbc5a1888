using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A secondary action button of a dialog.
    /// </summary>
    public class PrivotecSecondaryButton : Button
    {
    }
}
