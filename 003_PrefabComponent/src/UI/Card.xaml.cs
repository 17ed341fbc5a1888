/*
 * A card control with header and footer slots and three appearance settings, all held in
 * dependency properties so XAML, styles and bindings can set them. Header and Footer each come
 * with a template, a template selector and a string format, following the pattern WPF uses for
 * headered content. The appearance settings default to square corners, a red title brush and a
 * border one unit wide on each side. Each CLR property only forwards to GetValue or SetValue, and
 * the class adds no logic of its own.
 */
using Privotec.UI;
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PrefabComponent.UI
{

    /// <summary>
    /// Card.xaml 的交互逻辑
    /// </summary>
    public class Card : BasePrefab
    {
        /// <summary>
        /// Typed object so either a plain value or a whole element can be placed in the header; the
        /// null default means an empty header.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(Card), new PropertyMetadata(null));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(nameof(HeaderTemplate), typeof(DataTemplate), typeof(Card), new PropertyMetadata(null));

        /// <summary>
        /// Bindable and Category are designer metadata only: they mark the property as a binding
        /// target and group it under Content in property grids, with no effect at run time.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        /// <summary>
        /// A selector lets the header template be chosen per Header value at run time instead of
        /// being fixed by HeaderTemplate.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSelectorProperty
            = DependencyProperty.Register(nameof(HeaderTemplateSelector), typeof(DataTemplateSelector), typeof(Card), new PropertyMetadata(null));

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public DataTemplateSelector HeaderTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty);
            set => SetValue(HeaderTemplateSelectorProperty, value);
        }

        /// <summary>
        /// Holds a composite format string such as "{0:N2}", so a numeric header of 3.14159 would
        /// read 3.14 wherever the format is applied.
        /// </summary>
        public static readonly DependencyProperty HeaderStringFormatProperty
            = DependencyProperty.Register(nameof(HeaderStringFormat), typeof(string), typeof(Card), new PropertyMetadata(null));

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public string HeaderStringFormat
        {
            get { return (string)GetValue(HeaderStringFormatProperty); }
            set { SetValue(HeaderStringFormatProperty, value); }
        }

        /// <summary>
        /// Footer mirrors Header: the same four properties with the same null defaults.
        /// </summary>
        public static readonly DependencyProperty FooterProperty =
            DependencyProperty.Register(nameof(Footer), typeof(object), typeof(Card), new PropertyMetadata(null));

        public object Footer
        {
            get { return GetValue(FooterProperty); }
            set { SetValue(FooterProperty, value); }
        }

        public static readonly DependencyProperty FooterTemplateProperty =
            DependencyProperty.Register(nameof(FooterTemplate), typeof(DataTemplate), typeof(Card), new PropertyMetadata(null));

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public DataTemplate FooterTemplate
        {
            get => (DataTemplate)GetValue(FooterTemplateProperty);
            set => SetValue(FooterTemplateProperty, value);
        }

        public static readonly DependencyProperty FooterTemplateSelectorProperty
            = DependencyProperty.Register(nameof(FooterTemplateSelector), typeof(DataTemplateSelector), typeof(Card), new PropertyMetadata(null));

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public DataTemplateSelector FooterTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(FooterTemplateSelectorProperty);
            set => SetValue(FooterTemplateSelectorProperty, value);
        }

        public static readonly DependencyProperty FooterStringFormatProperty
            = DependencyProperty.Register(nameof(FooterStringFormat), typeof(string), typeof(Card), new PropertyMetadata(null));

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public string FooterStringFormat
        {
            get { return (string)GetValue(FooterStringFormatProperty); }
            set { SetValue(FooterStringFormatProperty, value); }
        }

        // CardControl外部的圆角大小
        public static readonly DependencyProperty CardRoundedSizeProperty =
            DependencyProperty.Register(nameof(CardRoundedSize), typeof(CornerRadius), typeof(Card), new PropertyMetadata(new CornerRadius(0)));
        /// <summary>
        /// A uniform CornerRadius(0) gives square corners; a single value such as CornerRadius(8)
        /// rounds all four corners equally.
        /// </summary>
        public CornerRadius CardRoundedSize
        {
            get { return (CornerRadius)GetValue(CardRoundedSizeProperty); }
            set { SetValue(CardRoundedSizeProperty, value); }
        }

        /// <summary>
        /// The Brushes.Red default is a shared frozen brush. TwoColumnCard replaces it with a
        /// resource reference to a themed key, so this default shows only where no key has been
        /// set.
        /// </summary>
        public static readonly DependencyProperty TitleBackgroundProperty =
            DependencyProperty.Register(nameof(TitleBackground), typeof(Brush), typeof(Card), new PropertyMetadata(Brushes.Red));

        public Brush TitleBackground
        {
            get { return (Brush)GetValue(TitleBackgroundProperty); }
            set { SetValue(TitleBackgroundProperty, value); }
        }

        public static readonly DependencyProperty CardBorderThicknessProperty =
            DependencyProperty.Register(nameof(CardBorderThickness), typeof(Thickness), typeof(Card), new PropertyMetadata(new Thickness(1)));

        /// <summary>
        /// Thickness(1) is one device-independent unit on every side; a four-value Thickness sets
        /// each side separately.
        /// </summary>
        public Thickness CardBorderThickness
        {
            get { return (Thickness)GetValue(CardBorderThicknessProperty); }
            set { SetValue(CardBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Left empty, so a theme change does nothing here directly; TwoColumnCard retargets
        /// TitleBackground through a resource reference instead.
        /// </summary>
        public override void HandleThemeColorChanged()
        {
            
        }

    }
}
