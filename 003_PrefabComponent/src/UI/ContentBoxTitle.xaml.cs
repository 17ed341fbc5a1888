/*
 * Shows a title text with an optional icon, applies a foreground brush key to TitleTextBlock and
 * keeps a gap between the text and the icon. On each data context change, it binds
 * TitleForegroundKey and ImageAndTitleInterval to TitleModel.TitleForegroundKey and
 * TitleModel.IntervalValue. The text margin is rebuilt by TitleImage_Loaded, which runs when the
 * icon loads and again whenever the interval changes. The rebuild is needed because the interval
 * is copied into the margin binding as its converter parameter.
 */
using Privotec.UI;
using Privotec.UI.Tools;
using Privotec.UI.ToolsonButton;
using PrefabComponent.Base;
using System;
using System.Windows;
using System.Windows.Data;

namespace PrefabComponent.UI
{
    /// <summary>
    /// ContentBoxTitle.xaml 的交互逻辑
    /// </summary>
    public partial class ContentBoxTitle : BasePrefab
    {
        /// <summary>
        /// Holds the last margin binding built by TitleImage_Loaded. Each rebuild replaces it with
        /// a new Binding instead of updating it.
        /// </summary>
        private Binding TitleTextBlockMarginBinding;

        /// <summary>
        /// 标题文字色前景色
        /// </summary>
        public static readonly DependencyProperty TitleForegroundKeyProperty =
            DependencyProperty.Register("TitleForegroundKey", typeof(string), typeof(ContentBoxTitle), new PropertyMetadata(Privotec.UI.BrushKeys.Transparent, OnForegroundChanged));

        /// <summary>
        /// 标题文字色前景色
        /// </summary>
        public string TitleForegroundKey
        {
            get { return (string)GetValue(TitleForegroundKeyProperty); }
            set { SetValue(TitleForegroundKeyProperty, value); }
        }

        /// <summary>
        /// 图标和标题间的间距
        /// </summary>
        public static readonly DependencyProperty ImageAndTitleIntervalProperty =
            DependencyProperty.Register("ImageAndTitleInterval", typeof(double), typeof(ContentBoxTitle), new PropertyMetadata(8d, OnImageIntervalChanged));

        /// <summary>
        /// 图标和标题间的间距
        /// </summary>
        public double ImageAndTitleInterval
        {
            get { return (double)GetValue(ImageAndTitleIntervalProperty); }
            set { SetValue(ImageAndTitleIntervalProperty, value); }
        }

        private static void OnImageIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ContentBoxTitle control = d as ContentBoxTitle;

            if (control != null)
            {
                control.ImageAndTitleInterval = (double)e.NewValue;
                // Rebuilds the margin binding so that the new interval reaches the converter. The
                // handler does not use the null sender and args.
                control.TitleImage_Loaded(null, null);
            }
        }

        static void OnForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Privotec.UI.Controls.TextBlockExtension.SetForegroundKey((d as ContentBoxTitle).TitleTextBlock, (string)e.NewValue);
        }

        protected void ContentBoxTitle_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetupBindings(e.NewValue);
        }

        private void SetupBindings(object newDataContext)
        {
            SetBinding(TitleForegroundKeyProperty, $"{nameof(ViewModel.ContentBoxTitleViewModel.TitleModel)}.{"TitleForegroundKey"}", newDataContext, System.Windows.Data.BindingMode.Default);
            SetBinding(ImageAndTitleIntervalProperty, $"{nameof(ViewModel.ContentBoxTitleViewModel.TitleModel)}.{"IntervalValue"}", newDataContext, System.Windows.Data.BindingMode.Default);
        }

        public ContentBoxTitle()
        {
            InitializeComponent();
            DataContextChanged += ContentBoxTitle_DataContextChanged;
            TitleImage.Loaded += TitleImage_Loaded;

        }

        private void TitleImage_Loaded(object sender, RoutedEventArgs e)
        {
            // Drops any earlier margin binding first, so that a binding made with an old interval
            // does not stay in effect.
            BindingOperations.ClearBinding(TitleTextBlock, FrameworkElement.MarginProperty);
            // IsVisible is false while the icon is hidden or not yet shown in a visible tree.
            // Later visibility changes do not rerun this method, so the margin keeps whatever this
            // branch chose.
            if (!TitleImage.IsVisible)
            {
                if (TitleTextBlock != null)
                {
                    TitleTextBlock.Margin = ThicknessHelper.zero;
                }

            }
            else
            {
                // Binds the text margin to the icon's PrivotecIconElement.Dock value. The binding
                // passes that value and the current interval, for example the default 8, to
                // Dock2MarginConverter.
                TitleTextBlockMarginBinding = new Binding()
                {
                    ElementName = TitleImage.Name,
                    Path = new PropertyPath(Privotec.UI.Attach.PrivotecIconElement.DockProperty),
                    ConverterParameter = ImageAndTitleInterval,
                    Converter = new Dock2MarginConverter()
                };
                TitleTextBlock.SetBinding(FrameworkElement.MarginProperty, TitleTextBlockMarginBinding);
            }
        }
    }
}
