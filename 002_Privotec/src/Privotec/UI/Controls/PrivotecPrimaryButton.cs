using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// The main action button of a dialog.
    /// </summary>
    public class PrivotecPrimaryButton : Button
    {
    }
}
