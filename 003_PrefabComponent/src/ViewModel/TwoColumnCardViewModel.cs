using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.UI;

namespace PrefabComponent.ViewModel;

/// <summary>
/// A titled card with two key/value columns side by side.
/// </summary>
public partial class TwoColumnCardViewModel : BaseViewModel
{
    [ObservableProperty] private CardHeadViewModel head = new CardHeadViewModel();

    /// <summary>
    /// Brush key of the title background.
    /// </summary>
    [ObservableProperty] private string titleBackgroundKey;

    [ObservableProperty] private KeyValueViewModel first = new KeyValueViewModel();

    [ObservableProperty] private KeyValueViewModel second = new KeyValueViewModel();

    /// <summary>
    /// Sets the title and the key and value of each column.
    /// </summary>
    public void SetData(string title, string key1, string value1, string key2, string value2)
    {
        Head.SetTitle(title);
        First.SetData(key1, value1);
        Second.SetData(key2, value2);
    }

    /// <summary>
    /// Sets the title background key, the value scheme of both columns, the key scheme of each
    /// column and whether each column shows its value above its key; the card's title keeps its
    /// own style, whatever titleScheme is.
    /// </summary>
    public void SetDisplayScheme(string titleBackgroundKey, TextBlockOutputScheme titleScheme, TextBlockOutputScheme valueScheme,
        TextBlockOutputScheme key1Scheme, TextBlockOutputScheme key2Scheme, bool reverse1, bool reverse2)
    {
        TitleBackgroundKey = titleBackgroundKey;
        First.SetDisplayScheme(key1Scheme, valueScheme, reverse1);
        Second.SetDisplayScheme(key2Scheme, valueScheme, reverse2);
    }
}
