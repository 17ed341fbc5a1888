using PrefabComponent.Base;
using PrefabComponent.Model;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// Example:Create a MultiTagsCollectionViewModel to encapsulate your MultiTagsViewModel collection  
    /// 
    /// <code>
    ///    
    ///    var multiTagsCollectionViewModel = new MultiTagsCollectionViewModel();
    ///    var multiTags = new MultiTagsViewModel();
    ///    multiTags.SetTagsInfo("1", "2", "");
    ///    multiTagsCollectionViewModel.MultiTagsCollection.Add(multiTags); 
    /// </code>
    ///    
    /// </summary>
    public class MultiTagsCollectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Get-only, so bindings keep one collection instance; fill it through its own add or
        /// replace methods.
        /// </summary>
        public BulkObservableCollection<MultiTagsViewModel> MultiTagsCollection { get; } = new BulkObservableCollection<MultiTagsViewModel>();
    }
}
