/*
 * Code-behind for a prefab that shows a block name whose highlight colour comes from a brush
 * resource key. Whenever the DataContext changes, HighTextColorKey is re-bound to the new
 * context's Model.HighLightBrushKey. Each change of that key then re-points the BlockName text
 * block's highlight colour at the named resource. Because a resource reference is used, the colour
 * follows theme changes.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PrefabComponent.UI;

public partial class BlockIntroduction : BasePrefab
{
    /// <summary>
    /// Defaults to the transparent brush key, so no highlight colour shows until a key is bound.
    /// </summary>
    public static readonly DependencyProperty HighTextColorKeyProperty = DependencyProperty.Register(nameof(HighTextColorKey), typeof(string), typeof(BlockIntroduction), new PropertyMetadata(BrushKeys.Transparent, OnHighTextColorChanged));

    private static void OnHighTextColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // A null key is ignored and the previous resource reference is kept.
        if (e.NewValue == null)
        {
            return;
        }
        (d as BlockIntroduction)!.BlockName.SetResourceReference(HighLightTextBlock.SingleHighLightColorProperty, (string)e.NewValue);
    }

    public string HighTextColorKey
    {
        get => (string)GetValue(HighTextColorKeyProperty);
        set => SetValue(HighTextColorKeyProperty, value);
    }

    protected void BlockIntrodution_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        SetupBindings(e.NewValue);
    }

    private void SetupBindings(object newDataContext)
    {
        // The binding source is the new context object itself, so the path is resolved from it and
        // not through this control's DataContext.
        Binding highTextColorBinding = new Binding("Model.HighLightBrushKey")
        {
            Source = newDataContext,
            Mode = BindingMode.Default
        };

        BindingOperations.SetBinding(this, HighTextColorKeyProperty, highTextColorBinding);
    }

    public BlockIntroduction()
    {
        InitializeComponent();
        // The handler is attached after InitializeComponent, so the first binding is set up only
        // when a DataContext is assigned or changed later.
        DataContextChanged += new DependencyPropertyChangedEventHandler(BlockIntrodution_DataContextChanged);
    }
}
