using System.Windows;

namespace Privotec.UI.ToolsonButton
{
    /// <summary>
    /// Shared thickness values.
    /// </summary>
    public static class ThicknessHelper
    {
        public static readonly Thickness zero = new Thickness(0);
    }
}
