using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A combo box of the theme.
    /// </summary>
    public class PrivotecBorderComboBox : ComboBox
    {
    }
}
