/*
 * Builds a content box mask from three child view models (title, base mask surface and content
 * body) plus its own ContentBoxMaskModel. Title, content, size and background calls pass unchanged
 * to the matching child. Button, padding and corner settings go into the local model instead, so
 * they never reach the base mask's own padding or corner values.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI.Attach;
using PrefabComponent.Base;
using PrefabComponent.Model;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    public partial class ContentBoxMaskViewModel : BaseViewModel
    {
        [ObservableProperty]
        private ContentBoxTitleViewModel _contentBoxTitleViewModel = new ContentBoxTitleViewModel();

        /// <summary>
        /// The toolkit generates a BaseMarkViewModel property from this field even without the
        /// leading underscore. That property reads and writes this field, so SetTargetUI (which
        /// uses the field) and the other methods (which use the property) always reach the same
        /// instance.
        /// </summary>
        [ObservableProperty]
        private BaseMarkViewModel baseMarkViewModel = new BaseMarkViewModel();

        [ObservableProperty]
        private ContentBoxContentViewModel _contentBoxContentViewModel = new ContentBoxContentViewModel();

        [ObservableProperty]
        private ContentBoxMaskModel maskModel = new ContentBoxMaskModel();

        /// <summary>
        /// This is a plain public delegate field, not an event. Assigning it replaces any earlier
        /// handler, and it stays null until a caller sets it.
        /// </summary>
        public System.Action LinkButtonOnClick;

        /// <summary>
        /// Copies the element's laid-out size into the base mask. ActualWidth and ActualHeight stay
        /// 0 until WPF has measured and arranged the element, so calling this before layout yields
        /// a 0 by 0 mask.
        /// </summary>
        public void SetTargetUI(FrameworkElement targetUI)
        {
            baseMarkViewModel.SetSize(targetUI.ActualWidth, targetUI.ActualHeight);
        }
        public void SetTitle(string titleFormat, List<string> titleFormatParamers)
        {

            this.ContentBoxTitleViewModel.SetTitle(titleFormat, titleFormatParamers);
        }
        public void SetTitleTextStyle(int titleFontWeight, double titleFontSize, string titleForegroundKey, System.Windows.HorizontalAlignment titleHorizontalAlignment, System.Windows.TextAlignment titleTextAlignment)
        {

            this.ContentBoxTitleViewModel.SetTitleTextStyle(titleFontWeight, titleFontSize, titleForegroundKey, titleHorizontalAlignment, titleTextAlignment);
        }
        public void SetTitleImageStyle(string titleIconKey, System.Windows.Controls.Dock titleIconDock, double intervalValue = 8)
        {
            this.ContentBoxTitleViewModel.SetTitleImageStyle(titleIconKey, titleIconDock, intervalValue);
        }

        public void SetMaxSize(double maxWidth, double maxHeight)
        {
            this.BaseMarkViewModel.SetMaxSize(maxWidth, maxHeight);
        }
        public void SetSize(double width, double height)
        {
            this.BaseMarkViewModel.SetSize(width, height);
        }

        public void SetBackground(string backgroundKey)
        {
            this.BaseMarkViewModel.SetBackground(backgroundKey);
        }

        public void SetBackImage(string backImageKey)
        {
            this.BaseMarkViewModel.SetBackImage(backImageKey);
        }
        /// <summary>
        /// Stores every button setting on the local model in one call. The corner radius is a
        /// per-corner CornerRadius and the margin a Thickness, whereas MaskViewModel.SetBtn takes
        /// plain doubles.
        /// </summary>
        public void SetBtn(string btnTextKey, Privotec.UI.Attach.WidgetSize btnWidgetSize, System.Windows.Controls.Dock btnDock, System.Windows.HorizontalAlignment btnHorizonAlignment, System.Windows.CornerRadius btnCornerRadius, System.Windows.Thickness margin, string bBtnForegroundKey)
        {

            MaskModel.BtnTextKey = btnTextKey;
            MaskModel.BtnDock = btnDock;
            MaskModel.BtnWidgetSize = btnWidgetSize;
            MaskModel.BtnHorizontalAlignment = btnHorizonAlignment;
            MaskModel.BtnCornerRadius = btnCornerRadius;
            MaskModel.BtnMargin = margin;
            MaskModel.BtnForegroundKey = bBtnForegroundKey;

        }

        public void SetBtnSvg(string btnGeometryKey,System.Windows.Controls.Dock btnGeometryDock)
        {
            MaskModel.BtnGeometryKey = btnGeometryKey;
            MaskModel.BtnGeometryDock = btnGeometryDock;
        }
        
        public void SetContent(string contentFormat, List<string> contentFormatQuoteFields)
        {

            this.ContentBoxContentViewModel.SetContent(contentFormat, contentFormatQuoteFields);
        }
        public void SetContentStyle(int contentFontWeight, double contentFontSize, string contentForegroundKey, System.Windows.TextAlignment contentTextAlignment)
        {

            this.ContentBoxContentViewModel.SetContentStyle(contentFontWeight, contentFontSize, contentForegroundKey, contentTextAlignment);
        }
        /// <summary>
        /// Writes Padding on the local ContentBoxMaskModel rather than calling
        /// BaseMarkViewModel.SetPadding, so the base mask's PaddingValue is left as it was.
        /// </summary>
        public void SetPadding(double padding)
        {
            MaskModel.Padding = padding;

        }
        /// <summary>
        /// Like SetPadding, this writes to the local model, so the base mask's RadiusCornerValue is
        /// not changed.
        /// </summary>
        public void SetCornerRadius(double cornerRadius)
        {
            MaskModel.CornerRadius = cornerRadius;
        }
    }
}
