using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A text box for input in a table cell.
    /// </summary>
    public class PrivotecStatisticsTextBox : TextBox
    {
    }
}
