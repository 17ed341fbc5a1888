using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A check box of the theme.
    /// </summary>
    public class PrivotecCheckBox : CheckBox
    {
    }
}
