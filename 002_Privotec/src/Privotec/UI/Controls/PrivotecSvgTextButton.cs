using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A link-like text button.
    /// </summary>
    public class PrivotecSvgTextButton : Button
    {
    }
}
