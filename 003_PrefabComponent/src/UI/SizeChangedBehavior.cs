/*
 * Reports the height of the attached FrameworkElement through the bound Command. It sends the
 * ActualHeight once when the element loads and the new height on every size change. Each call
 * passes an anonymous object that has a single Height property. Nothing runs while Command is
 * null, and detaching removes both handlers.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

#nullable enable

namespace PrefabComponent.UI
{
    /// <summary>
    /// 监视窗体大小变更
    /// </summary>
    public class SizeChangedBehavior : Behavior<FrameworkElement>
    {
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand),
                typeof(SizeChangedBehavior));
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SizeChanged += OnSizeChanged;
            AssociatedObject.Loaded += OnLoaded;
        }
        /// <summary>
        /// The handlers are removed here so that a detached element no longer invokes the command.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SizeChanged -= OnSizeChanged;
            AssociatedObject.Loaded -= OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is not FrameworkElement element)
                return;
            // CanExecute is not checked. Because the parameter is anonymous, a receiver must read
            // Height by name, for example through dynamic or reflection.
            Command?.Execute(new
            {
                Height = element.ActualHeight
            });
        }

        /// <summary>
        /// Only the new height is sent; the new width is ignored.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            //宽度固定，一直会变
            Command?.Execute(new
            {
                Height = e.NewSize.Height
            });
        }
    }
}
