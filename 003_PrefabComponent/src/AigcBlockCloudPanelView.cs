using System.Windows;
using System.Windows.Controls;
using PrefabComponent.Base;
using PrefabComponent.UI;
using PrefabComponent.UI.TitleBar;

namespace PrefabComponent
{
    /// <summary>
    /// Block cloud panel view: the flexible title bar over the cloud map, as the money-flow cloud
    /// panel lays out its title bar over its cloud.
    /// </summary>
    public class AigcBlockCloudPanelView : BasePrefab
    {
        private AigcBlockCloudPanelViewModel _viewModel;

        public FlexibleTitleBar TitleBarHost { get; } = new FlexibleTitleBar { HorizontalAlignment = HorizontalAlignment.Stretch };

        public MarketCloudMap CloudHost { get; } = new MarketCloudMap();

        public AigcBlockCloudPanelView()
        {
            var root = new Grid();
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Grid.SetRow(CloudHost, 1);
            root.Children.Add(TitleBarHost);
            root.Children.Add(CloudHost);
            Content = root;
        }

        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.TitleBarViewModel.IndexChanged -= OnIndexChanged;
            }

            _viewModel = e.NewValue as AigcBlockCloudPanelViewModel;
            TitleBarHost.DataContext = _viewModel?.TitleBarViewModel.TitleBarViewModel;
            CloudHost.DataContext = _viewModel?.ContentViewModel;
            if (_viewModel != null)
            {
                _viewModel.TitleBarViewModel.IndexChanged += OnIndexChanged;
            }
        }

        /// <summary>Keeps the cloud map's own colour choice in step with the title bar.</summary>
        private void OnIndexChanged(string index)
        {
            if (AigcBlockCloudConstants.IndexFields.TryGetValue(index, out var field))
            {
                CloudHost.SelectColorItem(field);
            }
        }
    }
}
