using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// One slot of a flexible title bar: its position, alignment and the component it holds.
    /// </summary>
    public partial class ComponentSlotViewModel : BaseViewModel
    {
        [ObservableProperty]
        private SlotPosition position;

        [ObservableProperty]
        private string componentType = string.Empty;

        [ObservableProperty]
        private HorizontalAlignment horizontalAlignment;

        [ObservableProperty]
        private FrameworkElement componentInstance;

        [ObservableProperty]
        private bool isEnabled;

        [ObservableProperty]
        private bool isVisible;
    }
}
