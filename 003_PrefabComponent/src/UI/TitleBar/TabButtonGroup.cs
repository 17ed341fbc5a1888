using PrefabComponent.Model.TitleBar;
using PrefabComponent.ViewModel.TitleBar;

namespace PrefabComponent.UI.TitleBar
{
    /// <summary>
    /// Tab-like button group: a click also makes the button the selected one.
    /// </summary>
    public class TabButtonGroup : IconButtonGroup
    {
        protected override void OnButtonClick(ButtonItemModel model)
        {
            (DataContext as IconButtonGroupViewModel)?.SetSelectedButton(model.Tag);
            base.OnButtonClick(model);
        }
    }
}
