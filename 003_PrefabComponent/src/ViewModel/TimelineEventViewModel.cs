/*
 * One timeline entry: a TimelineEventModel with id, time, description and extra text, plus a
 * tag-collection view model shown as its content.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using PrefabComponent.Base;
using PrefabComponent.Model;

namespace PrefabComponent.ViewModel
{
    public partial class TimelineEventViewModel:BaseViewModel
    {
        [ObservableProperty]
        private TimelineEventModel eventTimelineModel = new TimelineEventModel();
        [ObservableProperty]
        private MultiTagsCollectionViewModel content=new MultiTagsCollectionViewModel();
        public void SetTimelineInfo(string id,string time,string description,MultiTagsCollectionViewModel viewModel,string extendedText="")
        {
            EventTimelineModel.Id = id;
            EventTimelineModel.Time = time;
            // The description passes through the current-language text lookup, while the other
            // fields are stored as given. The existing model object is changed, not replaced, so
            // EventTimelineModel itself raises no change notification.
            EventTimelineModel.Description =Privotec.UI.Theme.Languages.GetCurrentLanguageText(description, false, false);
            EventTimelineModel.ExtendedText = extendedText;
            Content = viewModel;
        }

        public override void InvalidatePrefab()
        {
        }
    }
}
