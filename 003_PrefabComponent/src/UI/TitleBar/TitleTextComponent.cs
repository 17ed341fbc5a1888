using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Privotec.UI;
using Privotec.UI.Controls;

namespace PrefabComponent.UI.TitleBar
{
    /// <summary>
    /// Title text of a title bar; shows Model.Text of its TitleTextViewModel.
    /// </summary>
    public class TitleTextComponent : ContentControl
    {
        public TitleTextComponent()
        {
            var text = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center };
            text.SetBinding(TextBlock.TextProperty, new Binding("Model.Text"));
            text.SetForegroundKey(BrushKeys.C1);
            Content = text;
        }
    }
}
