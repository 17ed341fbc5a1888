using PrefabComponent.Base;
using PrefabComponent.Model;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// The text of a content box or mask and its style, kept in Model.
    /// </summary>
    public class ContentBoxContentViewModel : BaseViewModel
    {
        public ContentBoxContentModel Model { get; } = new ContentBoxContentModel();

        /// <summary>
        /// The format's placeholders {0}, {1}, ... take the values in order; with no values the
        /// format is shown as it is.
        /// </summary>
        public void SetContent(string contentFormat, List<string> contentFormatQuoteFields)
        {
            Model.ContentText = contentFormatQuoteFields == null || contentFormatQuoteFields.Count == 0
                ? contentFormat
                : string.Format(contentFormat ?? string.Empty, contentFormatQuoteFields.ToArray());
        }

        public void SetContentStyle(int contentFontWeight, double contentFontSize, string contentForegroundKey, TextAlignment contentTextAlignment)
        {
            Model.ContentFontWeight = contentFontWeight;
            Model.ContentFontSize = contentFontSize;
            Model.ContentForegroundKey = contentForegroundKey;
            Model.ContentTextAlignment = contentTextAlignment;
        }
    }
}
