/*
 * Tree-map node data: a view model fills its node model through SetTreeNodeInfo. Input items carry
 * weight, value, content and extension. Output items carry a rectangle with content, value and
 * extension, and a command parameter pairs one output item with a click type.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using static Privotec.UI.Theme;
using PrefabComponent.Base;
using System.Windows;

namespace PrefabComponent.Model
{
    public partial class TreeNodeViewModel : BaseViewModel
    {
        [ObservableProperty]
        private TreeNodeModel treeNodeModel = new TreeNodeModel();

        public void SetTreeNodeInfo(string name, double nodeValue, double nodeWeight, string extension)
        {
            // Updates the existing node object in place. Name and NodeValue notify bindings, but
            // NodeWeight and Extension are plain properties that do not. The name is stored after
            // passing through Languages.GetCurrentLanguageText.
            treeNodeModel.Name = Languages.GetCurrentLanguageText(name, false, false);
            treeNodeModel.NodeValue = nodeValue;
            treeNodeModel.NodeWeight = nodeWeight;
            treeNodeModel.Extension = extension;
        }
    }
    public partial class TreeNodeModel : BaseViewModel
    {
        [ObservableProperty]
        private double nodeValue;
        [ObservableProperty]
        private string name;

        public double NodeWeight { get; set; }

        public string Extension { get; set; }
    }
    public class TreeNodeInputItem
    {
        public double Weight { get; set; }
        public double Value { get; set; }
        public object Content { get; set; }
        public string Extension { get; set; }
    }
    public class TreeNodeOutputItem
    {
        public Rect ItemRect { get; set; }
        public object Content { get; set; }
        public double Value { get; set; }
        public string Extension { get; set; }
    }

    public class TreeMapNodeCommandParameter
    {
        public TreeNodeOutputItem ItemData { get; set; }
        public TreeMapNodeClickType ClickType { get; set; }
    }
}
