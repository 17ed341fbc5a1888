using System.Windows;

namespace Privotec.UI.Attach
{
    /// <summary>
    /// Attached options of a text box.
    /// </summary>
    public static class PrivotecTextBoxElement
    {
        public static readonly DependencyProperty ClearButtonVisibileProperty = DependencyProperty.RegisterAttached(
            "ClearButtonVisibile", typeof(Visibility), typeof(PrivotecTextBoxElement), new PropertyMetadata(Visibility.Collapsed));
    }
}
