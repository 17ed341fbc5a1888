/*
 * Builds a single-column card from strings. SetCardInfo can create a header, sets the style's
 * background brush key and puts in a newly configured key-value content view model. Head stays
 * null until a non-empty title is passed, which is how the card can have no header. The refresh
 * override does nothing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model.OneColumnCard;
using PrefabComponent.UI;

namespace PrefabComponent.ViewModel;

public partial class OneColumnCardViewModel : BaseViewModel
{
    /// <summary>
    /// 卡片的样式
    /// </summary>
    [ObservableProperty] private OneColumnCardStyle cardStyle = new OneColumnCardStyle();

    /// <summary>
    /// 卡片的头部视图模型
    /// </summary>
    [ObservableProperty] private CardHeadViewModel head;

    /// <summary>
    /// 卡片的内容区
    /// </summary>
    [ObservableProperty] private KeyValueViewModel content = new KeyValueViewModel();

    /// <summary>
    ///  设置卡片信息（必须都是字符串类型）
    /// </summary>
    /// <param name="title">卡片标题的名称（传空字符串或者不传，则没有标题部分）</param>
    /// <param name="key">key模型中名称</param>
    /// <param name="value">值</param>
    /// <param name="cardBackgroundKey">卡片的背景色画刷Key（在字典ColorDictionary.sbsc,BrushDictionary中查找）</param>
    /// <param name="kScheme">Key模型中设置时间枚举<see cref="TextBlockOutputScheme" /></param>
    /// <param name="vScheme">Value模型中设置时间枚举<see cref="TextBlockOutputScheme" /></param>
    /// <param name="reverseOrder">（Key在左Value在右边时）是否让key的/v在右边，使v在左边</param>
    /// <param name="valueFormatter">设置了，这里表示Value要转为指定格格式，目前该值表示要转换输出所有日期类型，C#原生支持和扩展的类型有Double，Percent，CNY，BPS，YYYYMMDD,YYYY-MM-DD,YYYY.MM.DD,YYYY-MM,YYYY.MM,CYYYY-MM,CYYYY.MM,YYYYCMM月,YYYY年MM月,YYYY,C_YYYY</param>
    public void SetCardInfo(string title, string key, string value,
        string cardBackgroundKey = "Brush.Transparent",
        TextBlockOutputScheme kScheme = TextBlockOutputScheme.Default,
        TextBlockOutputScheme vScheme = TextBlockOutputScheme.Default, bool reverseOrder = false,
        string valueFormatter = "")
    {
        // A null or empty title leaves Head unchanged, so a header set by an earlier call stays in
        // place.
        if (!string.IsNullOrEmpty(title))
        {
            // The new header is assigned through the property, so the view is notified that it was
            // replaced.
            Head = new CardHeadViewModel();
            Head.SetTitle(title);
        }

        //设置卡片样式
        CardStyle.BackgroundColorKey = cardBackgroundKey;

        // A new KeyValueViewModel is built instead of reusing Content, so bindings see one
        // replacement only after the scheme and data are both set.
        var itemViewModel = new KeyValueViewModel();
        // The four trailing flags are always false here; only the two schemes and the order come
        // from the caller.
        itemViewModel.SetDisplayScheme(kScheme, vScheme, reverseOrder,
            false, false, false, false);
        itemViewModel.SetData(key, value, valueFormatter);
        Content = itemViewModel;
    }

    /// <summary>
    /// This override is empty, so card content changes only through SetCardInfo.
    /// </summary>
    public override void InvalidatePrefab()
    {
    }
}
