/*
 * Code-behind for a XAML-defined prefab that only loads its markup content.
 */
#region
using System.Windows.Markup;
using PrefabComponent.Base;
#endregion

namespace PrefabComponent.UI;

public partial class VolumeProfileControl : BasePrefab
{
    public VolumeProfileControl()
    {
        InitializeComponent();
    }
}
