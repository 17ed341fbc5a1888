using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// The caption bar of a PrivotecWindow: logo, title, minimize, maximize and close buttons.
    /// Dragging the bar moves the window.
    /// </summary>
    public class PrivotecCaptionBar : DockPanel
    {
        private readonly Window _window;

        public PrivotecCaptionBar(Window window)
        {
            _window = window;
            Height = 32;
            LastChildFill = true;
            this.SetBackgroundKey(BrushKeys.F2);

            CloseButton = MakeButton("\u2715");
            MaxButton = MakeButton("\u25A1");
            MinButton = MakeButton("\u2013");
            CloseButton.Click += (s, e) => (_window as PrivotecWindow)?.OnCloseButtonClick();
            MaxButton.Click += (s, e) => _window.WindowState = _window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            MinButton.Click += (s, e) => _window.WindowState = WindowState.Minimized;
            this.AddChild(CloseButton, Dock.Right);
            this.AddChild(MaxButton, Dock.Right);
            this.AddChild(MinButton, Dock.Right);

            logo_image_box = new Image { Width = 16, Height = 16, Margin = new Thickness(8, 0, 0, 0), Source = Theme.Drawings["DrawingGroup.Logo"] };
            this.AddChild(logo_image_box, Dock.Left);

            TitleText = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 8, 0) };
            TitleText.SetForegroundKey(BrushKeys.C2);
            Children.Add(TitleText);

            MouseLeftButtonDown += OnMouseLeftButtonDown;
        }

        public Image logo_image_box { get; }

        public TextBlock TitleText { get; }

        public Button MinButton { get; }

        public Button MaxButton { get; }

        public Button CloseButton { get; }

        private Button MakeButton(string glyph)
        {
            var button = new Button
            {
                Content = glyph,
                Width = 32,
                Background = System.Windows.Media.Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Focusable = false
            };
            button.SetForegroundKey(BrushKeys.C2);
            return button;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed && e.OriginalSource is not Button)
            {
                _window.DragMove();
            }
        }
    }
}
