/*
 * Draws a bordered option entry: a trimmed title, plus an action icon that appears only while the
 * pointer is over the entry. Colors come from resource-key properties that are applied on Loaded
 * and swapped between normal and hover keys by the mouse handlers. Dragable holds the configured
 * setting, while dragable tracks whether dragging is offered right now; it is cleared while the
 * pointer is over the icon. DragControl builds a fresh copy that carries the same keys.
 */
#region
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
#endregion

namespace PrefabComponent.UI;

public class OptionControl : BasePrefab, IDragMoveAble
{
    private string _optionContent;
    private readonly Border _border;
    private readonly Grid _grid;
    private TextBlock _optionTitle;
    private readonly PrivotecIcon _optionButton;
    /// <summary>
    /// Called when any mouse button is pressed on the icon; nothing happens if it is unset.
    /// </summary>
    public Action OptionAction;

    /// <summary>
    /// The text is also kept in a field, because DragControl copies it and this property has no
    /// getter.
    /// </summary>
    public string OptionContent
    {
        set
        {
            _optionContent = value;
            _optionTitle.Text = value;
        }
    }

    public bool Dragable { get; set; }
    /// <summary>
    /// The live flag; the hover handlers read it to choose the move cursor, and it is reset from
    /// Dragable when the pointer leaves the icon.
    /// </summary>
    public bool dragable { get; set; }
    public string IconGeometryKey { get; set; }
    public string NormalBackgroundKey { get; set; }
    public string HoverBackgroundKey { get; set; }
    public string NormalBorderBrushKey { get; set; }
    public string HoverBorderBrushKey { get; set; }
    public string NormalForegroundKey { get; set; }
    public string HoverForegroundKey { get; set; }

    /// <summary>
    /// Each read creates a new control, whose width is fixed to this one's current rendered width
    /// so the copy keeps the same size.
    /// </summary>
    public virtual FrameworkElement DragControl =>
        new OptionControl()
        {
            Margin = Margin,
            NormalBackgroundKey = NormalBackgroundKey,
            NormalBorderBrushKey = NormalBorderBrushKey,
            HoverBackgroundKey = HoverBackgroundKey,
            HoverBorderBrushKey = HoverBorderBrushKey,
            HoverForegroundKey = HoverForegroundKey,
            NormalForegroundKey = NormalForegroundKey,
            OptionContent = _optionContent,
            IconGeometryKey = IconGeometryKey,
            Tag = Tag,
            dragable = Dragable,
            Dragable = Dragable,
            Width = ActualWidth,
        };

    public OptionControl()
    {
        _border = new Border()
        {
            BorderThickness = new Thickness(1), 
            CornerRadius = new CornerRadius(2), 
            Padding = new Thickness(11, 1, 11, 1)
        };
        _grid = new Grid();
        // The star column gives the title all free space so it trims with an ellipsis, and the
        // auto column fits the icon.
        _grid.ColumnDefinitions.Add(new ColumnDefinition()
        {
        Width = new GridLength(1,GridUnitType.Star)
        });
        
        _grid.ColumnDefinitions.Add(new ColumnDefinition()
        {
            Width = new GridLength(1,GridUnitType.Auto)
        });

        _optionTitle = new TextBlock()
        {
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
            FontSize = 13
        };
        Grid.SetColumn(_optionTitle,0);
        _grid.Children.Add(_optionTitle);
        
        _optionButton = new PrivotecIcon()
        {
            VerticalAlignment = VerticalAlignment.Center,
            Visibility = Visibility.Collapsed,
            Margin = new Thickness(0,0,-4,0)
        };
        Grid.SetColumn(_optionButton,1);
        _grid.Children.Add(_optionButton);
        // Preview tunneling reaches this handler before the icon or its children can handle the
        // press.
        _optionButton.PreviewMouseDown += OptionActionHandler;
        _optionButton.MouseEnter += PrivotecIconMouseEnter;
        _optionButton.MouseLeave += PrivotecIconMouseLeave;

        _border.Child = _grid;
        Content = _border;
        MouseEnter += ItemMouseEnter;
        MouseLeave += ItemMouseLeave;
        Loaded += OnOptionControlLoaded;
    }

    /// <summary>
    /// The keys are usually set by object initializers after the constructor runs, so they are
    /// applied here rather than in the constructor.
    /// </summary>
    private void OnOptionControlLoaded(object sender, RoutedEventArgs e)
    {
        _border.SetBackgroundKey(NormalBackgroundKey);
        _border.SetBorderBrushKey(NormalBorderBrushKey);
        _optionTitle.SetForegroundKey(NormalForegroundKey);
        _optionButton.SetResourceReference(PrivotecIcon.IconGeometryProperty, IconGeometryKey);
    }

    /// <summary>
    /// Hovering swaps in the hover keys and shows the icon; the move cursor appears only if
    /// dragging is currently allowed.
    /// </summary>
    void ItemMouseEnter(object sender, MouseEventArgs e)
    {
        _border.SetBackgroundKey(HoverBackgroundKey);
        _border.SetBorderBrushKey(HoverBorderBrushKey);
        _optionTitle.SetForegroundKey(HoverForegroundKey);
        _optionButton.Visibility = Visibility.Visible;
        if (dragable)
        {
            Cursor = Cursors.SizeAll;
        }
    }

    private void ItemMouseLeave(object sender, MouseEventArgs e)
    {
        _border.SetBackgroundKey(NormalBackgroundKey);
        _border.SetBorderBrushKey(NormalBorderBrushKey);
        _optionTitle.SetForegroundKey(NormalForegroundKey);
        _optionButton.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Over the icon, dragging is turned off and the arrow cursor shows that a click runs the
    /// action instead.
    /// </summary>
    void PrivotecIconMouseEnter(object s, MouseEventArgs e)
    {
        dragable = false;
        Cursor = Cursors.Arrow;
    }

    /// <summary>
    /// Leaving the icon restores the configured Dragable value and, if it is true, the move cursor.
    /// </summary>
    void PrivotecIconMouseLeave(object sender, MouseEventArgs e)
    {
        dragable = Dragable;
        if (dragable)
        {
            Cursor = Cursors.SizeAll;
        }
    }

    void OptionActionHandler(object sender, MouseButtonEventArgs e)
    {
        OptionAction?.Invoke();
    }
}
