/*
 * Takes a brush key from the data context's Model.BackgroundKey and passes each new value to the
 * inherited SetBackgroundKey. The binding is rebuilt whenever the data context changes. Until a
 * model supplies a key, it stays at BrushKeys.Transparent.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PrefabComponent.UI
{
    /// <summary>
    /// BaseContentBox.xaml 的交互逻辑
    /// </summary>
    public partial class BaseContentBox : BasePrefab
    {
        public static readonly DependencyProperty BackgroundKeyProperty =
            DependencyProperty.Register(
                "BackgroundKey",
                typeof(string),
                typeof(BaseContentBox),
                new PropertyMetadata(BrushKeys.Transparent, OnBackgroundKeyChanged));

        /// <summary>
        /// The type test skips any other object carrying this property; a null new value reaches
        /// SetBackgroundKey as null.
        /// </summary>
        private static void OnBackgroundKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BaseContentBox)?.SetBackgroundKey((string)e.NewValue);
        }

        public string BackgroundKey
        {
            get { return (string)GetValue(BackgroundKeyProperty); }
            set { SetValue(BackgroundKeyProperty, value); }
        }

        protected void BaseContentBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetupBindings(e.NewValue);
        }

        private void SetupBindings(object newDataContext)
        {
            // Runs again on every context change, so the key always tracks the current model
            // rather than the first one.
            SetBinding(BackgroundKeyProperty, "Model.BackgroundKey", newDataContext, BindingMode.Default);
        }

        public BaseContentBox()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent; the key stays at its default until a data
            // context is assigned.
            DataContextChanged += BaseContentBox_DataContextChanged;
        }
    }
}
