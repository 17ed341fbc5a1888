/*
 * Holds the node list shown by a tree map and forwards node clicks. The view runs
 * TreeNodeClickCommand with a parameter. OnNodeClick then raises NodeClicked for subscribers,
 * unless the parameter is null. TreeNodeData bundles the node list with a Rebuild flag that starts
 * as true.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PrefabComponent.Base;
using PrefabComponent.Model;
using System;
using System.Collections.Generic;

namespace PrefabComponent.ViewModel
{
    public class TreeNodeData : BaseViewModel
    {
        /// <summary>
        /// The list is a plain List, so adding or removing nodes raises no collection-changed
        /// notification. Replacing NodeData is the change that observers are told about.
        /// </summary>
        public List<TreeNodeViewModel> TreeNodeCollection { get; set; } = new List<TreeNodeViewModel>();

        /// <summary>
        ///  用于重置节点数据，使外观属性重置
        /// </summary>
        public bool Rebuild = true; 
    }
    
    public partial class TreeMapViewModel : BaseViewModel
    {
        [ObservableProperty]
        private TreeNodeData nodeData = new TreeNodeData();
        public RelayCommand<TreeMapNodeCommandParameter> TreeNodeClickCommand { get; }
        public TreeMapViewModel()
        {
            TreeNodeClickCommand = new RelayCommand<TreeMapNodeCommandParameter>(OnNodeClick);
        }

        public event Action<TreeMapNodeCommandParameter> NodeClicked;

        /// <summary>
        /// A null parameter or the lack of any subscriber both make a click do nothing.
        /// </summary>
        private void OnNodeClick(TreeMapNodeCommandParameter parameter)
        {
            if (parameter != null)
            {
                NodeClicked?.Invoke(parameter);
            }
        }

    }
}
