/*
 * Builds a notification panel in code: an optional icon and wrapped message sit in a text grid
 * above a row of up to two right-aligned buttons. Every part starts collapsed, and each setter
 * makes its part visible only when given a non-empty resource key, so a caller shows just the
 * parts it fills in. The two buttons answer the hosting window through DialogResult, left with
 * true and right with false.
 */
#region

using System.Windows;
using System.Windows.Controls;
using Privotec.UI.Controls;

#endregion

namespace PrefabComponent.UI;

/// <summary>
///     通知消息框样式
/// </summary>
public class NotifyBox : Border
{
    /// <summary>
    /// The icon cell has a fixed size of 45 by 45 with a right gap of 10 that separates it from the
    /// message.
    /// </summary>
    private readonly Label _imageLabel = new() { Visibility = Visibility.Collapsed, Width = 45, Height = 45, Margin = new Thickness(0, 0, 10, 0) };

    /// <summary>
    /// A fixed width of 220 makes long messages wrap instead of widening the box.
    /// </summary>
    private readonly TextBlock _messageContent = new() { Visibility = Visibility.Collapsed, TextWrapping = TextWrapping.Wrap, Width = 220 };

    private readonly Button _leftButton = new PrivotecPrimaryButton { Visibility = Visibility.Collapsed, Margin = new Thickness(0, 0, 10, 0) };

    private readonly Button _rightButton = new PrivotecSecondaryButton { Visibility = Visibility.Collapsed };

    public NotifyBox()
    {
        Init();
    }

    private void Init()
    {
        var textGrid = new Grid
        {
            Margin = new Thickness(20, 10, 0, 0)
        };

        // Auto-sized rows and columns let the grid shrink to whichever parts are visible, so
        // collapsed parts take no space.
        for (var i = 0; i < 2; i++)
            textGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

        for (var i = 0; i < 2; i++)
            textGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Auto
            });

        _imageLabel.VerticalContentAlignment = VerticalAlignment.Top;
        _imageLabel.HorizontalContentAlignment = HorizontalAlignment.Left;

        textGrid.AddElement(_imageLabel, 0, 0, 1, 2);
        textGrid.AddElement(_messageContent, 1, 1, 1, 1);

        //按钮
        var buttonDock = new DockPanel
        {
            Margin = new Thickness(0, 0, 20, 0)
        };
        // Both buttons dock right, so the one added first takes the far edge and the left button
        // lands just inside it.
        buttonDock.AddChild(_rightButton, Dock.Right);
        buttonDock.AddChild(_leftButton, Dock.Right);

        // This empty label is the last child, and DockPanel fills its remaining space with the
        // last child by default, which pushes both buttons to the right.
        buttonDock.Children.Add(new Label());

        var contentDock = new DockPanel();
        contentDock.AddChild(textGrid, Dock.Top);
        contentDock.AddChild(buttonDock, Dock.Top);

        //事件
        _leftButton.Click += OnLeftButtonClick;
        _rightButton.Click += OnRightButtonClick;

        Child = contentDock;
    }

    /// <summary>
    /// A null or empty key changes nothing, and none of the setters collapses a part again once it
    /// has been shown.
    /// </summary>
    public void SetImageKey(string geometryKey)
    {
        if (!string.IsNullOrEmpty(geometryKey))
        {
            _imageLabel.Content = new PrivotecIcon(geometryKey) { SizePattern = IconSizePattern.OverSize100 };
            _imageLabel.Visibility = Visibility.Visible;
        }
    }

    public void SetLeftButtonTextKey(string textKey)
    {
        if (!string.IsNullOrEmpty(textKey))
        {
            _leftButton.SetContentKey(textKey);
            _leftButton.Visibility = Visibility.Visible;
        }
    }

    public void SetRightButtonTextKey(string textKey)
    {
        if (!string.IsNullOrEmpty(textKey))
        {
            _rightButton.SetContentKey(textKey);
            _rightButton.Visibility = Visibility.Visible;
        }
    }

    public void SetMessageContent(string contentKey)
    {
        if (!string.IsNullOrEmpty(contentKey))
        {
            _messageContent.SetTextKey(contentKey);
            _messageContent.Visibility = Visibility.Visible;
        }
    }

    private void OnLeftButtonClick(object sender, RoutedEventArgs e)
    {
        // The button looks up its hosting window; setting DialogResult closes a dialog and hands
        // true back to the ShowDialog caller.
        var window = Window.GetWindow(sender as DependencyObject);
        window.DialogResult = true;
    }

    private void OnRightButtonClick(object sender, RoutedEventArgs e)
    {
        var window = Window.GetWindow(sender as DependencyObject);
        window.DialogResult = false;
    }
}
