/*
 * Builds a mask from title, content and base mask child view models, plus its own MaskModel for
 * tip width and button settings. Title, content, size, blur, background, padding and corner calls
 * all pass to a child view model, so here padding and corner values land on the base mask. Only
 * SetMaxTipWidth and SetBtn write to the local model.
 */
using Privotec.UI.Attach;
using PrefabComponent.Base;
using PrefabComponent.Model;
using System.Collections.Generic;
using System.Windows.Controls;
using System;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.ViewModel
{
    public partial class MaskViewModel : BaseViewModel
    {
        [ObservableProperty]
        private ContentBoxTitleViewModel _contentBoxTitleViewModel = new ContentBoxTitleViewModel();

        [ObservableProperty]
        private ContentBoxContentViewModel _contentBoxContentViewModel = new ContentBoxContentViewModel();

        /// <summary>
        /// The generated BaseMarkViewModel property reads and writes this field, so SetBlur (which
        /// uses the field) and the other forwarding methods (which use the property) act on the
        /// same object.
        /// </summary>
        [ObservableProperty]
        private BaseMarkViewModel baseMarkViewModel = new BaseMarkViewModel();

        [ObservableProperty]
        private MaskModel maskModel = new MaskModel();

        /// <summary>
        /// This is a plain delegate field rather than an event. Assigning it replaces any previous
        /// handler, and it is null until set.
        /// </summary>
        public System.Action LinkButtonOnClick;
        /// <summary>
        /// Only the local model's TipWidth changes. The base mask's MaxWidth, set through
        /// SetMaxSize, is a separate value.
        /// </summary>
        public void SetMaxTipWidth(double width)
        {
            MaskModel.TipWidth = width;
        }

        public void SetTitle(string titleFormat, List<string> titleFormatParamers)
        {
             
            this.ContentBoxTitleViewModel.SetTitle(titleFormat, titleFormatParamers);
        }

        public void SetContent(string contentFormat, List<string> contentFormatQuoteFields)
        {

            this.ContentBoxContentViewModel.SetContent(contentFormat, contentFormatQuoteFields);
        }

        public void SetContentStyle(int contentFontWeight, double contentFontSize, string contentForegroundKey, System.Windows.TextAlignment contentTextAlignment)
        {

            this.ContentBoxContentViewModel.SetContentStyle(contentFontWeight, contentFontSize, contentForegroundKey, contentTextAlignment);
        }

        public void SetTitleTextStyle(int titleFontWeight, double titleFontSize, string titleForegroundKey, System.Windows.HorizontalAlignment titleHorizontalAlignment, System.Windows.TextAlignment titleTextAlignment)
        {

            this.ContentBoxTitleViewModel.SetTitleTextStyle(titleFontWeight, titleFontSize, titleForegroundKey, titleHorizontalAlignment, titleTextAlignment);
        }

        /// <summary>
        /// When omitted, intervalValue defaults to 8 and is passed on to the title view model
        /// unchanged.
        /// </summary>
        public void SetTitleImageStyle(string titleIconKey, System.Windows.Controls.Dock titleIconDock, double intervalValue =8)
        {
             this.ContentBoxTitleViewModel.SetTitleImageStyle(titleIconKey, titleIconDock, intervalValue);
        }


        public void SetMaxSize(double maxWidth, double maxHeight)
        {
            this.BaseMarkViewModel.SetMaxSize(maxWidth, maxHeight);
        }

        public void SetBlur(int blurRadius, double magnification, string blurBackgroundKey)
        {
            baseMarkViewModel.SetBlur(blurRadius, magnification, blurBackgroundKey);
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
        /// Unlike ContentBoxMaskViewModel, padding here reaches the base mask's PaddingValue.
        /// </summary>
        public void SetPadding(double padding)
        {
            this.BaseMarkViewModel.SetPadding(padding);


        }
        public void SetCornerRadius(double cornerRadius)
        {
            this.BaseMarkViewModel.SetCornerRadius(cornerRadius);
        }

        /// <summary>
        /// The btnHeight argument is stored as BtnMinHeight, next to BtnMinWidth. The corner radius
        /// is a single double, unlike the per-corner CornerRadius taken by
        /// ContentBoxMaskViewModel.SetBtn.
        /// </summary>
        public void SetBtn(string btnTextKey, Privotec.UI.Attach.WidgetSize btnWidgetSize, System.Windows.Controls.Dock btnDock, System.Windows.HorizontalAlignment btnHorizonAlignment, double btnCornerRadius, double btnMinWidth, double btnHeight)
        {

            MaskModel.BtnTextKey = btnTextKey;
            MaskModel.BtnDock = btnDock;
            MaskModel.BtnSize = btnWidgetSize;
            MaskModel.BtnHorizontalAlignment = btnHorizonAlignment;
            MaskModel.BtnCornerRadius = btnCornerRadius;
            MaskModel.BtnMinWidth = btnMinWidth;
            MaskModel.BtnMinHeight = btnHeight;

        }
      
    }
}
