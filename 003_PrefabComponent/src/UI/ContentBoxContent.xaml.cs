/*
 * Shows content text whose foreground comes from a string brush key. Whenever the data context
 * changes, BasePrefab's SetBinding binds ContentForegroundKey to the path
 * Model.ContentForegroundKey, with the new context passed as the source. The property-changed
 * callback then passes the resulting key to TextBlockExtension.SetForegroundKey for
 * ContentTextBlock.
 */
using PrefabComponent.Base;
using System.Windows;

namespace PrefabComponent.UI
{
    /// <summary>
    /// ContentBoxContent.xaml 的交互逻辑
    /// </summary>
    public partial class ContentBoxContent : BasePrefab
    {
        /// <summary>
        /// 内容文字色前景色
        /// </summary>
        public static readonly DependencyProperty ContentForegroundKeyProperty =
            DependencyProperty.Register("ContentForegroundKey", typeof(string), typeof(ContentBoxContent), new PropertyMetadata(Privotec.UI.BrushKeys.Transparent, OnContentForegroundKeyChanged));

        public ContentBoxContent()
        {
            InitializeComponent();
            DataContextChanged += ContentBoxContent_DataContextChanged;
        }

        /// <summary>
        /// WPF does not run this callback for the Transparent default value. ContentTextBlock
        /// therefore only receives a key once a value different from the default is set or bound.
        /// </summary>
        static void OnContentForegroundKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Privotec.UI.Controls.TextBlockExtension.SetForegroundKey((d as ContentBoxContent).ContentTextBlock, (string)e.NewValue);
        }

        /// <summary>
        /// 内容文字色前景色
        /// </summary>
        public string ContentForegroundKey
        {
            get { return (string)GetValue(ContentForegroundKeyProperty); }
            set { SetValue(ContentForegroundKeyProperty, value); }
        }


        protected void ContentBoxContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetupBindings(e.NewValue);
        }

        private void SetupBindings(object newDataContext)
        {
            SetBinding(ContentForegroundKeyProperty, $"{nameof(Model)}.{"ContentForegroundKey"}", newDataContext, System.Windows.Data.BindingMode.Default);
        }

    }
}
