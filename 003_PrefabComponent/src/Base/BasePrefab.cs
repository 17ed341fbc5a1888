using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PrefabComponent.Base
{
    /// <summary>
    /// Root of the views: a user control that passes its DataContext changes to
    /// OnDataContextChanged and redraws on a theme change.
    /// </summary>
    public class BasePrefab : UserControl
    {
        public BasePrefab()
        {
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Passes the theme change to the view model and redraws the control.
        /// </summary>
        public virtual void HandleThemeColorChanged()
        {
            (DataContext as BaseViewModel)?.HandleThemeColorChanged();
            InvalidateVisual();
        }

        protected virtual void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Binds a property of this control to the path on the given source.
        /// </summary>
        public BindingExpressionBase SetBinding(DependencyProperty dp, string path, object source, BindingMode mode)
        {
            return SetBinding(dp, new Binding(path) { Source = source, Mode = mode });
        }
    }
}
