/*
 * Binds three brush keys from the data context's CardStyle to dependency properties. The
 * background key becomes a resource reference on CardBorder, while the title-background and border
 * keys only trigger a redraw. The OnDataContextChanged override rebuilds all three bindings on
 * every context change, and each key starts at BrushKeys.Transparent.
 */
using Privotec.UI;
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PrefabComponent.UI
{
    /// <summary>
    /// OneColumnCard.xaml 的交互逻辑
    /// </summary>
    public partial class OneColumnCard : BasePrefab
    {
        #region 颜色改变事件处理
        /// <summary>
        /// Unlike the other two keys, a change here goes to UpdateCardBackgroundKey, which applies
        /// the key to CardBorder.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorKeyProperty =
            DependencyProperty.Register(nameof(BackgroundColorKey), typeof(string), typeof(OneColumnCard),
                new PropertyMetadata(BrushKeys.Transparent, OnCardBackgroundKeyChanged));
        public string BackgroundColorKey
        {
            get { return (string)GetValue(BackgroundColorKeyProperty); }
            set { SetValue(BackgroundColorKeyProperty, value); }
        }

        /// <summary>
        /// A change only schedules a redraw through OnDataChanged; this property applies no
        /// resource itself.
        /// </summary>
        public static readonly DependencyProperty TitleBackgroundColorKeyProperty =
            DependencyProperty.Register(nameof(TitleBackgroundColorKey), typeof(string), typeof(OneColumnCard),
                new PropertyMetadata(BrushKeys.Transparent, OnDataChanged));
        public string TitleBackgroundColorKey
        {
            get { return (string)GetValue(TitleBackgroundColorKeyProperty); }
            set { SetValue(TitleBackgroundColorKeyProperty, value); }
        }

        public static readonly DependencyProperty BorderKeyProperty =
            DependencyProperty.Register(nameof(BorderKey), typeof(string), typeof(OneColumnCard),
                new PropertyMetadata(BrushKeys.Transparent, OnDataChanged));
        public string BorderKey
        {
            get { return (string)GetValue(BorderKeyProperty); }
            set { SetValue(BorderKeyProperty, value); }
        }

        /// <summary>
        /// InvalidateVisual schedules a new render pass without re-measuring or re-arranging the
        /// layout.
        /// </summary>
        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is OneColumnCard oneColumnCard)
            {
                oneColumnCard.InvalidateVisual();
            }
        }

        private static void OnCardBackgroundKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type test ignores any other object that carries this property.
            if (d is OneColumnCard oneColumnCard) 
            {
                oneColumnCard.UpdateCardBackgroundKey((string)e.NewValue);
            }
        }

        public OneColumnCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On each new context, for example when one card model is swapped for another, all three
        /// bindings are rebuilt so the keys follow the new CardStyle.
        /// </summary>
        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetupBindings(e.NewValue);
        }

        private void SetupBindings(object newDataContext)
        {
            SetBinding(BackgroundColorKeyProperty, "CardStyle.BackgroundColorKey", newDataContext, BindingMode.Default);
            // The source path is BorderColorKey but the target is BorderKey, so renaming either
            // side breaks only this binding.
            SetBinding(BorderKeyProperty, "CardStyle.BorderColorKey", newDataContext, BindingMode.Default);
            SetBinding(TitleBackgroundColorKeyProperty, "CardStyle.TitleBackgroundColorKey", newDataContext, BindingMode.Default);
        }

        private void UpdateCardBackgroundKey(string backgroundKey)
        {
            // Acts like a DynamicResource: if the brush under this key is replaced later, for
            // example on a theme switch, CardBorder picks it up without this method running again.
            // A key with no matching resource leaves Background at its default.
            CardBorder.SetResourceReference(Border.BackgroundProperty, backgroundKey);
        }

        #endregion

        /// <summary>
        /// Empty, because theme changes already reach CardBorder through its resource reference.
        /// </summary>
        public override void HandleThemeColorChanged()
        {
        }
    }
}
