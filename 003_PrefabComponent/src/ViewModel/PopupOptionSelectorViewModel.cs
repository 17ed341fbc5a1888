using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// The popup opened by a PopupOptionSelectorButtonViewModel; several buttons may share one.
    /// </summary>
    public class PopupOptionSelectorViewModel : BaseViewModel
    {
    }
}
