/*
 * Holds a card header title that notifies bindings when changed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    public partial class CardHeadModel : BaseModel
    {
        [ObservableProperty]
        private string title;
    }
}
