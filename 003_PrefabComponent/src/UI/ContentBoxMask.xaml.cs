/*
 * A prefab with a link button that takes its foreground key from "MaskModel.BtnForegroundKey" in
 * the data context. It forwards clicks on the button to the view model's LinkButtonOnClick and
 * reports hover state to whoever assigns MouseOverBtn. The constructor subscribes to
 * DataContextChanged, so each new context triggers a rebinding. The property-changed callback then
 * pushes the key into ContentLinkBtn.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using System;
using System.Windows;
using System.Windows.Input;

namespace PrefabComponent.UI
{
    /// <summary>
    /// ContentBoxMask.xaml 的交互逻辑
    /// </summary>
    public partial class ContentBoxMask : BasePrefab
    {
        #region BindingPoroperty

        #region 按钮前景色
        /// <summary>
        /// The property is registered under the name "ForegroundKey" to match the CLR wrapper, so
        /// XAML and bindings address it by that name even though the field is named differently.
        /// </summary>
        public static readonly DependencyProperty BtnForegroundKeyKeyProperty = DependencyProperty.Register("ForegroundKey", typeof(string), typeof(ContentBoxMask), new PropertyMetadata(BrushKeys.Transparent, OnForegroundKeyChanged));
        /// <summary>
        /// Invoked with true when the pointer enters the button and false when it leaves. If no
        /// handler is assigned, the null-conditional calls do nothing.
        /// </summary>
        public Action<bool> MouseOverBtn;

        public string ForegroundKey
        {
            get => (string)base.GetValue(BtnForegroundKeyKeyProperty);
            set => base.SetValue(BtnForegroundKeyKeyProperty, value);
        }


        private static void OnForegroundKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ContentBoxMask).ContentLinkBtn.SetForegroundKey((string)e.NewValue);
        }
        #endregion

        #endregion

        public ContentBoxMask()
        {
            InitializeComponent();
            // The subscription is made once per instance, so every later DataContext assignment or
            // inherited change rebinds the foreground key.
            base.DataContextChanged += OnDataContextChanged;
        }


        protected void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetupBindings(e.NewValue);
        }

        private void SetupBindings(object newDataContext)
        {
            this.SetBinding(BtnForegroundKeyKeyProperty, "MaskModel.BtnForegroundKey", newDataContext, System.Windows.Data.BindingMode.Default);
        }

        /// <summary>
        /// If the DataContext is not a ContentBoxMaskViewModel, or its LinkButtonOnClick is null,
        /// the click is ignored.
        /// </summary>
        private void GotoButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ViewModel.ContentBoxMaskViewModel viewModel)
            {
                viewModel.LinkButtonOnClick?.Invoke();
            }
        }

        private void OnBtnMouseEnter(object sender, MouseEventArgs e)
        {
            this.MouseOverBtn?.Invoke(true);
        }

        private void OnBtnMouseLeave(object sender, MouseEventArgs e)
        {
            this.MouseOverBtn?.Invoke(false);
        }
    }
}
