using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model;
using System.Collections.Generic;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// A message box of a title and a text, with its box and button settings in Model.
    /// </summary>
    public partial class TextMessageBoxViewModel : BaseViewModel
    {
        [ObservableProperty]
        private TextMessageBoxModel model;

        /// <summary>
        /// Created once and never replaced, so bindings to them stay on the same objects.
        /// </summary>
        public ContentBoxTitleViewModel ContentBoxTitleViewModel { get; } = new ContentBoxTitleViewModel();

        public ContentBoxContentViewModel ContentBoxContentViewModel { get; } = new ContentBoxContentViewModel();

        /// <summary>
        /// Replaces the whole model, raising one change notification.
        /// </summary>
        public void SetTextMessageBoxModel(TextMessageBoxModel textMessageBoxModel)
        {
            Model = textMessageBoxModel;
        }

        /// <summary>
        /// Hands the format and its parameters to the title view model unchanged.
        /// </summary>
        public void SetTitle(string titleFormat, List<string> titleFormatParamers)
        {
            ContentBoxTitleViewModel.SetTitle(titleFormat, titleFormatParamers);
        }

        public void SetContent(string contentFormat, List<string> contentFormatParamers)
        {
            ContentBoxContentViewModel.SetContent(contentFormat, contentFormatParamers);
        }
    }
}
