/*
 * Shows a title text whose foreground comes from a string brush key. The key is passed to
 * TitleTextBlock through TextBlockExtension.SetForegroundKey whenever TitleForegroundKey changes.
 */
using PrefabComponent.Base;
using System.Windows;

namespace PrefabComponent.UI
{
    /// <summary>
    /// IconTitle.xaml 的交互逻辑
    /// </summary>
    public partial class IconTitle : BasePrefab
    {
        public IconTitle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 标题文字色前景色
        /// </summary>
        public static readonly DependencyProperty TitleForegroundKeyProperty =
            DependencyProperty.Register("TitleForegroundKey", typeof(string), typeof(IconTitle), new PropertyMetadata(Privotec.UI.BrushKeys.Transparent, OnForegroundChanged));


        /// <summary>
        /// This callback does not run for the Transparent default, so the text block gets a key
        /// only after a different value is set or bound.
        /// </summary>
        static void OnForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Privotec.UI.Controls.TextBlockExtension.SetForegroundKey((d as IconTitle).TitleTextBlock, (string)e.NewValue);
        }

        /// <summary>
        /// 标题文字色前景色
        /// </summary>
        public string TitleForegroundKey
        {
            get { return (string)GetValue(TitleForegroundKeyProperty); }
            set { SetValue(TitleForegroundKeyProperty, value); }
        }

        /// <summary>
        /// Rebinds TitleForegroundKey to TitleModel.TitleForegroundKey on the new context, which is
        /// the same path ContentBoxTitle uses for its title colour.
        /// </summary>
        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetupBindings(e.NewValue);
        }

        private void SetupBindings(object newDataContext)
        {
            SetBinding(TitleForegroundKeyProperty, $"{nameof(ViewModel.ContentBoxTitleViewModel.TitleModel)}.{"TitleForegroundKey"}", newDataContext, System.Windows.Data.BindingMode.Default);
        }
    }
}
