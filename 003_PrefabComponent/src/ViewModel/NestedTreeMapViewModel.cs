/*
 * View model for a nested tree map that bundles data, style, colour palette and a vertically laid
 * out key-value popup, and owns its own event aggregator for refresh requests.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.EventAggragetor;
using Privotec.EventAggragetor.Abstraction;
using PrefabComponent.Base;
using PrefabComponent.Business;
using PrefabComponent.Business.MarketCloudMap;
using PrefabComponent.Model;
using PrefabComponent.Util.Event;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrefabComponent.ViewModel
{
    public partial class  NestedTreeMapViewModel : BaseViewModel
    {
        [ObservableProperty]
        private NestedTreeMapModel dataModel = new NestedTreeMapModel();

        [ObservableProperty]
        private MultiLevelTreeMapStyle styleModel = new MultiLevelTreeMapStyle();

        [ObservableProperty]
        private GradientColorPaletteViewModel colorPaletteViewModel = new GradientColorPaletteViewModel();

        [ObservableProperty]
        AcrossViewModel acrossViewModel = new AcrossViewModel()
        {
            IsVerticalLayout = true,
            TypeSize = TypeSizes.Small,
            CellMargin = new System.Windows.Thickness(2, 0, 2, 0),
            PageMargin = 0,
            SlotMargin = 3,
            ColumnWidth = 80,
            FeatureIconKey = "",
        };

        /// <summary>
        /// A fresh aggregator per instance, so only subscribers registered on this property receive
        /// the refresh events published below.
        /// </summary>
        public IEventAggregator EventAggregator { get; } = new EventAggregator();


        public void SetPopItem(List<KeyValueItem> keyValueItems)
        {
            // Items go to the popup first; the count below is then taken from the same list.
            AcrossViewModel.SetKeyValueItems(keyValueItems);    

            var count=keyValueItems.Count();

            // Overwrites the initial slot margin of 3 with the item count, so 4 items give a
            // margin of 4.
            AcrossViewModel.SlotMargin = count;
        }


        public void RefreshNode()
        {
            // Publishing is the only refresh path here; listeners must subscribe to this view
            // model's EventAggregator.
            this.EventAggregator.Publisher(new RefreshDataEvent());
        }

    }
}
