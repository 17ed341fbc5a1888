/*
 * A WPF prefab that shows a key, a row of tags and a value, and forwards pointer events on the key
 * to callbacks. Its handlers read a MultiTagsViewModel from DataContext and pass its
 * MultiTagsModel.Extension string to the view model's actions. For mouse enter and leave, the
 * control's own action properties are called as well. The key's foreground resource key is bound
 * from the model whenever the data context changes, and is reapplied to the TagKey element on each
 * layout pass.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace PrefabComponent.UI
{
    /// <summary>
    /// 多个标签，展示格式：Key [ tag1 | tag2 | tag3 ] Value
    /// </summary>
    public partial class MultiTags : BasePrefab
    {

        public MultiTags()
        {
            InitializeComponent();
            // Each new data context rebinds TagKeyForegroundKey, so the key colour follows
            // whichever model is current.
            this.DataContextChanged += OnTagsDataContextChanged;
            this.LayoutUpdated += OnLayoutUpdated;
            this.MouseDoubleClick += MultiTags_MouseDoubleClick;
        }

        /// <summary>
        /// Double-clicking anywhere on the control, not only on the key, sends the model's
        /// Extension to the view model's KeyDoubleClickedAction. With any other data context type,
        /// or with no context, nothing happens.
        /// </summary>
        private void MultiTags_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dataContext = this.DataContext as MultiTagsViewModel;
            if (dataContext != null)
            {
                dataContext.KeyDoubleClickedAction?.Invoke(dataContext.MultiTagsModel.Extension);
            }
        }

        /// <summary>
        /// LayoutUpdated fires after every layout pass, so the foreground key is reapplied often.
        /// This keeps TagKey in step with TagKeyForegroundKey after a binding update, since the
        /// property registration has no change callback.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            this.TagKey.SetForegroundKey(TagKeyForegroundKey);
        }

        #region 默认已经实现

        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register(nameof(Key), typeof(string), typeof(MultiTags));
        public string Key
        {
            get { return (string)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        public static readonly DependencyProperty TagsProperty = DependencyProperty.Register(nameof(Tags), typeof(IEnumerable<string>), typeof(MultiTags));
        public IEnumerable<string> Tags
        {
            get { return (IEnumerable<string>)GetValue(TagsProperty); }
            set { SetValue(TagsProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(string), typeof(MultiTags));
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty KeyClickedActionProperty = DependencyProperty.Register(nameof(KeyClickedAction), typeof(Action), typeof(MultiTags), new PropertyMetadata(null));
        public Action KeyClickedAction
        {
            get { return (Action)GetValue(KeyClickedActionProperty); }
            set { SetValue(KeyClickedActionProperty, value); }
        }

        /// <summary>
        /// Forwards the model's Extension to the view model's KeyClickedAction. If the data context
        /// is not a MultiTagsViewModel, the click does nothing.
        /// </summary>
        private void OnKeyClicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var dataContext = this.DataContext as MultiTagsViewModel;
            if (dataContext != null)
            {
                dataContext.KeyClickedAction?.Invoke(dataContext.MultiTagsModel.Extension);
            }
        }

        public static readonly DependencyProperty KeyMouseEnterActionProperty = DependencyProperty.Register(nameof(KeyMouseEnterAction), typeof(Action<object, string>), typeof(MultiTags), new PropertyMetadata(null));
        public Action<object, string> KeyMouseEnterAction
        {
            get { return (Action<object, string>)GetValue(KeyMouseEnterActionProperty); }
            set { SetValue(KeyMouseEnterActionProperty, value); }
        }

        /// <summary>
        /// Calls this control's KeyMouseEnterAction first, then the view model's, both with the
        /// hovered element and the model's Extension. Neither runs unless DataContext is a
        /// MultiTagsViewModel.
        /// </summary>
        private void OnKeyMouseEnter(object sender, MouseEventArgs e)
        {
            var dataContext = this.DataContext as MultiTagsViewModel;
            if (dataContext != null)
            {
                KeyMouseEnterAction?.Invoke(sender, dataContext.MultiTagsModel.Extension);
                dataContext.KeyMouseEnterAction?.Invoke(sender, dataContext.MultiTagsModel.Extension);
            }
        }

        public static readonly DependencyProperty KeyMouseLeaveActionProperty = DependencyProperty.Register(nameof(KeyMouseLeaveAction), typeof(Action<object, string>), typeof(MultiTags), new PropertyMetadata(null));
        public Action<object, string> KeyMouseLeaveAction
        {
            get { return (Action<object, string>)GetValue(KeyMouseLeaveActionProperty); }
            set { SetValue(KeyMouseLeaveActionProperty, value); }
        }

        /// <summary>
        /// Mirrors OnKeyMouseEnter: the control's own action runs before the view model's, and only
        /// under a MultiTagsViewModel data context.
        /// </summary>
        private void OnKeyMouseLeave(object sender, MouseEventArgs e)
        {
            var dataContext = this.DataContext as MultiTagsViewModel;
            if (dataContext != null)
            {
                KeyMouseLeaveAction?.Invoke(sender, dataContext.MultiTagsModel.Extension);
                dataContext.KeyMouseLeaveAction?.Invoke(sender, dataContext.MultiTagsModel.Extension);
            }
        }

        /// <summary>
        /// Holds the name of a brush resource key rather than a brush. It starts as
        /// BrushKeys.SecurityName and is replaced once SetupBindings binds it to the model's
        /// KeyForegroundKey.
        /// </summary>
        public static readonly DependencyProperty TagKeyForegroundKeyProperty = DependencyProperty.Register(nameof(TagKeyForegroundKey), typeof(string), typeof(MultiTags), new PropertyMetadata(BrushKeys.SecurityName));
        public string TagKeyForegroundKey
        {
            get { return (string)GetValue(TagKeyForegroundKeyProperty); }
            set { SetValue(TagKeyForegroundKeyProperty, value); }
        }

        protected void OnTagsDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetupBindings(e.NewValue);
        }

        private void SetupBindings(object newDataContext)
        {
            // The new data context is passed explicitly as the binding source, with the path
            // MultiTagsModel.KeyForegroundKey. If that context does not provide the path, the
            // registered default stays in force.
            this.SetBinding(TagKeyForegroundKeyProperty, "MultiTagsModel.KeyForegroundKey", newDataContext, BindingMode.Default);
        }

        public override void HandleThemeColorChanged()
        {
        }
        #endregion
    }
}
