/*
 * A WPF prefab whose background brush key follows the "MaskModel.BackgroundKey" path of whatever
 * data context it is given, and which stores a target element handed in by its owner. When the
 * base class reports a data-context change, the override rebinds BackgroundKey against the new
 * context. Each new key then passes through the property-changed callback into SetBackgroundKey.
 * TargetUI is only held here, and SetTargetUI is a method-style way to set it.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Input;

namespace PrefabComponent.UI
{
    public partial class BaseMark : BasePrefab
    {
        #region 背景色

        /// <summary>
        /// Defaults to BrushKeys.Transparent. WPF runs the callback only when the value actually
        /// changes, so SetBackgroundKey is not called for the default key until a binding or setter
        /// supplies a different one.
        /// </summary>
        public static readonly DependencyProperty BackgroundKeyProperty = DependencyProperty.Register(nameof(BackgroundKey), typeof(string), typeof(BaseMark), new PropertyMetadata(BrushKeys.Transparent, OnBackgroundKeyChanged));

        public static readonly DependencyProperty TargetUIProperty = DependencyProperty.Register(nameof(TargetUI), typeof(FrameworkElement), typeof(BaseMark));

        /// <summary>
        /// The property is registered on BaseMark, so d is a BaseMark here and the cast is not
        /// expected to give null.
        /// </summary>
        private static void OnBackgroundKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BaseMark).SetBackgroundKey((string)e.NewValue);
        }

        #region CLR属性 - BackgroundKey

        /// <summary>
        /// 背景色
        /// </summary>
        public string BackgroundKey
        {
            get => (string)GetValue(BackgroundKeyProperty);
            set => SetValue(BackgroundKeyProperty, value);
        }

        #endregion
        #endregion

        #region TargetUI

        public FrameworkElement TargetUI
        {
            get { return (FrameworkElement)GetValue(TargetUIProperty); }
            set { SetValue(TargetUIProperty, value); }
        }

        #endregion


        public void SetTargetUI(FrameworkElement frameworkElement)
        {
            this.TargetUI = frameworkElement;
        }

        public BaseMark()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 当DataContext发生改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetupBindings(e.NewValue);
        }

        /// <summary>
        /// Runs on every context change. Setting a new binding on BackgroundKeyProperty replaces
        /// the previous one, so the key always follows the latest context.
        /// </summary>
        private void SetupBindings(object newDataContext)
        {
            // The source object is passed explicitly, so the path is resolved against the new
            // context instead of waiting for inherited DataContext propagation.
            this.SetBinding(BackgroundKeyProperty, "MaskModel.BackgroundKey", newDataContext, System.Windows.Data.BindingMode.Default);
        }
        private void container_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
