using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.Base
{
    /// <summary>
    /// Base of the data models bound by the views; raises property change notifications.
    /// </summary>
    public class BaseModel : ObservableObject
    {
    }
}
