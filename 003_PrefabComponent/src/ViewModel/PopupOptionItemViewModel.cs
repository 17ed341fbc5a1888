using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// One option of a popup option selector; OptionSelectionChangedEventArgs lists the selected ones.
    /// </summary>
    public class PopupOptionItemViewModel : BaseViewModel
    {
    }
}
