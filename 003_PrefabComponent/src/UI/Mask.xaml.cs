/*
 * A prefab that hosts a caller-supplied element, sizes its MarkBack backdrop to a target element,
 * and forwards the primary button click to a MaskViewModel. It also caps the title and content
 * widths at the container's own width whenever the container resizes.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using PrefabComponent.UI;
using PrefabComponent.Util;
using System.Windows;

namespace PrefabComponent.UI
{
    public partial class Mask : BasePrefab
    {
        /// <summary>
        /// The change callback makes the new value the child of UIElementContent. A value that is
        /// not a FrameworkElement, or null, clears the slot.
        /// </summary>
        public static readonly DependencyProperty UIElementProperty = DependencyProperty.Register("UIElement", typeof(FrameworkElement), typeof(Mask), new PropertyMetadata(null, UIElementOnChanged));

        private static void UIElementOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Mask).UIElementContent.Child = e.NewValue as FrameworkElement;
        }

        /// <summary>
        /// The property can only be set; it has no getter.
        /// </summary>
        public FrameworkElement UIElement
        {
            set { SetValue(UIElementProperty, value); }
        }

        public Mask()
        {
            InitializeComponent();
        }

        public void SetTargetUI(FrameworkElement target)
        {
            this.MarkBack.SetTargetUI(target);
            // The handler copies sizes only on later size changes, not at the moment of the call.
            // Each call adds another handler to the target.
            target.SizeChanged += (object sender, SizeChangedEventArgs e) =>
            {
                this.MarkBack.Height = target.ActualHeight;
                this.MarkBack.Width = target.ActualWidth;
            };
        }

        private void PrivotecPrimaryButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ViewModel.MaskViewModel viewModel)
            {
                viewModel.LinkButtonOnClick?.Invoke();
            }
        }
        private void Container_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is FrameworkElement element)
            {
                // Width is clamped to MaxWidth. For example, Width 500 with MaxWidth 400 gives
                // 400. An unset Width is NaN, which fails the comparison and stays NaN.
                var width = element.Width > element.MaxWidth ? element.MaxWidth : element.Width;
                // This stops on NaN (no explicit Width) and on widths below 0.01, so the caps are
                // never set to zero, negative, or undefined values.
                if (width - 0.01 < 0 ||double.IsNaN(width))
                {
                    return;
                }
                // The chained assignment gives the title and the content the same maximum width.
                this.ContentBoxTitle.MaxWidth = this.ContentBoxContent.MaxWidth = width;
            }
        }
    }
}
