using System.Windows.Controls;
using System.Windows.Data;

namespace PrefabComponent.UI.TitleBar
{
    /// <summary>
    /// Date picker over Model of a DateSelectorViewModel (selected date and limits).
    /// </summary>
    public class DateSelector : DatePicker
    {
        public DateSelector()
        {
            SetBinding(SelectedDateProperty, new Binding("Model.SelectedDate") { Mode = BindingMode.TwoWay });
            SetBinding(DisplayDateStartProperty, new Binding("Model.MinDate"));
            SetBinding(DisplayDateEndProperty, new Binding("Model.MaxDate"));
        }
    }
}
