using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A window of the theme with its own caption bar above the content.
    /// </summary>
    public class PrivotecWindow : Window
    {
        /// <param name="resizable">Whether the user can resize the window.</param>
        /// <param name="topmost">Whether the window stays above other windows.</param>
        public PrivotecWindow(bool resizable, bool topmost)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = resizable ? ResizeMode.CanResize : ResizeMode.NoResize;
            Topmost = topmost;
            this.SetResourceReference(BackgroundProperty, BrushKeys.F1);
            CaptionBar = new PrivotecCaptionBar(this);
            Template = MakeTemplate();
        }

        public PrivotecCaptionBar CaptionBar { get; }

        public Button CloseButton
        {
            get { return CaptionBar.CloseButton; }
        }

        /// <summary>
        /// Whether the close button closes the window.
        /// </summary>
        public bool Enable_close_window { get; set; } = true;

        /// <summary>
        /// The title is the string resource of the key.
        /// </summary>
        public void SetTitleContentByKey(string key)
        {
            CaptionBar.TitleText.SetTextKey(key);
            SetResourceReference(TitleProperty, key);
        }

        public void HideMaxAndMinBtn()
        {
            CaptionBar.MaxButton.Visibility = Visibility.Collapsed;
            CaptionBar.MinButton.Visibility = Visibility.Collapsed;
        }

        internal void OnCloseButtonClick()
        {
            if (Enable_close_window)
            {
                Close();
            }
        }

        /// <summary>
        /// Border with the caption bar docked on top and the content below it.
        /// </summary>
        private static ControlTemplate MakeTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));

            var dock = new FrameworkElementFactory(typeof(DockPanel));
            var caption = new FrameworkElementFactory(typeof(ContentPresenter));
            caption.SetValue(DockPanel.DockProperty, Dock.Top);
            caption.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(CaptionBar)) { RelativeSource = RelativeSource.TemplatedParent });
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            dock.AppendChild(caption);
            dock.AppendChild(content);
            border.AppendChild(dock);

            return new ControlTemplate(typeof(PrivotecWindow)) { VisualTree = border };
        }
    }
}
