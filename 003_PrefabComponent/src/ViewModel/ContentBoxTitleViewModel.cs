using PrefabComponent.Base;
using PrefabComponent.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// The title of a content box or mask: its text, text style and icon, kept in TitleModel.
    /// </summary>
    public class ContentBoxTitleViewModel : BaseViewModel
    {
        public ContentBoxTitleModel TitleModel { get; } = new ContentBoxTitleModel();

        /// <summary>
        /// The format's placeholders {0}, {1}, ... take the parameters in order; with no
        /// parameters the format is shown as it is.
        /// </summary>
        public void SetTitle(string titleFormat, List<string> titleFormatParamers)
        {
            TitleModel.TitleText = titleFormatParamers == null || titleFormatParamers.Count == 0
                ? titleFormat
                : string.Format(titleFormat ?? string.Empty, titleFormatParamers.ToArray());
        }

        public void SetTitleTextStyle(int titleFontWeight, double titleFontSize, string titleForegroundKey, HorizontalAlignment titleHorizontalAlignment, TextAlignment titleTextAlignment)
        {
            TitleModel.TitleFontWeight = titleFontWeight;
            TitleModel.TitleFontSize = titleFontSize;
            TitleModel.TitleForegroundKey = titleForegroundKey;
            TitleModel.TitleHorizontalAlignment = titleHorizontalAlignment;
            TitleModel.TextAlignment = titleTextAlignment;
        }

        public void SetTitleImageStyle(string titleIconKey, Dock titleIconDock, double intervalValue)
        {
            TitleModel.TitleGeometryKey = titleIconKey;
            TitleModel.TitleIconDock = titleIconDock;
            TitleModel.IntervalValue = intervalValue;
        }
    }
}
