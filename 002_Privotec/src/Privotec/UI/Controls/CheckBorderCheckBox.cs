namespace Privotec.UI.Controls
{
    /// <summary>
    /// A check box drawn with a border.
    /// </summary>
    public class CheckBorderCheckBox : PrivotecCheckBox
    {
    }
}
