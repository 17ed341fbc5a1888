using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Privotec.UI.Attach
{
    /// <summary>
    /// Attached layout of an icon: how it stretches and on which side of its text it docks.
    /// </summary>
    public static class PrivotecIconElement
    {
        public static readonly DependencyProperty StretchProperty = DependencyProperty.RegisterAttached(
            "Stretch", typeof(Stretch), typeof(PrivotecIconElement), new PropertyMetadata(Stretch.Uniform, OnStretchChanged));

        public static readonly DependencyProperty DockProperty = DependencyProperty.RegisterAttached(
            "Dock", typeof(Dock), typeof(PrivotecIconElement), new PropertyMetadata(Dock.Left));

        public static Dock GetDock(DependencyObject element)
        {
            return (Dock)element.GetValue(DockProperty);
        }

        public static void SetDock(DependencyObject element, Dock value)
        {
            element.SetValue(DockProperty, value);
        }

        /// <summary>
        /// An Image takes the attached stretch as its own.
        /// </summary>
        private static void OnStretchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Image image)
            {
                image.Stretch = (Stretch)e.NewValue;
            }
        }
    }
}
