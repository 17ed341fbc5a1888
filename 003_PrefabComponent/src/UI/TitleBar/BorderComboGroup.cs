using System.Windows.Controls;
using System.Windows.Data;
using PrefabComponent.Model.TitleBar;
using PrefabComponent.ViewModel.TitleBar;

namespace PrefabComponent.UI.TitleBar
{
    /// <summary>
    /// The buttons of an IconButtonGroupViewModel as a combo box: choosing one selects it and
    /// passes it to HandleButtonClick.
    /// </summary>
    public class BorderComboGroup : ComboBox
    {
        public BorderComboGroup()
        {
            DisplayMemberPath = nameof(ButtonItemModel.Text);
            SetBinding(ItemsSourceProperty, new Binding("Model.Items"));
            SelectionChanged += (s, e) =>
            {
                if (DataContext is IconButtonGroupViewModel viewModel && SelectedItem is ButtonItemModel model)
                {
                    viewModel.SetSelectedButton(model.Tag);
                    viewModel.HandleButtonClick(model);
                }
            };
        }
    }
}
