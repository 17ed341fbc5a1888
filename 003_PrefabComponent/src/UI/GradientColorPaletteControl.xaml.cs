/*
 * Hosts a XAML-defined palette and, when the theme color changes, asks a
 * GradientColorPaletteViewModel data context to rebuild its palette.
 */
#region
using System.Windows.Markup;
using PrefabComponent.Base;
using PrefabComponent.ViewModel;
#endregion

namespace PrefabComponent.UI;

public partial class GradientColorPaletteControl : BasePrefab
{
    public GradientColorPaletteControl()
    {
        InitializeComponent();
    }

    public override void HandleThemeColorChanged()
    {
        if (DataContext is GradientColorPaletteViewModel vm)
            vm.SetColorPalette();
    }
}
