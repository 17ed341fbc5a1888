/*
 * Seeds two transparent brushes into the control's own resources before the markup loads. A
 * CardBackgroundKey property then retargets the inner Card's title background to whichever brush
 * key is set. Despite its name, that key drives Card.TitleBackground, not the card's overall
 * background.
 */
using Privotec.UI;
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Input;

namespace PrefabComponent.UI
{
    /// <summary>
    /// TwoColumnCard.xaml 的交互逻辑
    /// </summary>
    public partial class TwoColumnCard : BasePrefab
    {
        #region 颜色改变事件处理
        public static readonly DependencyProperty CardBackgroundKeyProperty =
            DependencyProperty.Register(nameof(CardBackgroundKey), typeof(string), typeof(TwoColumnCard),
                new PropertyMetadata(BrushKeys.Transparent, OnCardBackgroundKeyChanged));
        public string CardBackgroundKey
        {
            get { return (string)GetValue(CardBackgroundKeyProperty); }
            set { SetValue(CardBackgroundKeyProperty, value); }
        }
        private static void OnCardBackgroundKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TwoColumnCard twoColumnCard)
            {
                twoColumnCard.UpdateBackgroundKey((string)e.NewValue);
            }
        }
#endregion

        public TwoColumnCard()
        {
            // Must run before InitializeComponent so that resource lookups made while the markup
            // loads find these two entries.
            InitResource();
            InitializeComponent();
        }

        public void InitResource()
        {
            // style在这边需要先定义好，这样在绑定的时候才能修改
            Resources["CardBackground"] = Theme.Brushes[BrushKeys.Transparent];
            Resources["CardTitleBackground"] = Theme.Brushes[BrushKeys.Transparent];
        }

        private void UpdateBackgroundKey(string backgroundKey)
        {
            // The resource reference replaces Card's red default and keeps following the brush if
            // that resource is later replaced.
            CardControl.SetResourceReference(Card.TitleBackgroundProperty, backgroundKey);
        }

        public override void HandleThemeColorChanged()
        {
        }

        /// <summary>
        /// Empty and does not set e.Handled, so mouse presses keep routing as if no handler were
        /// attached.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
