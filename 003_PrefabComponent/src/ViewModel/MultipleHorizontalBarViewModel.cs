/*
 * Declares a bar chart view model that holds a private list of bar item view models and a private
 * model; no member reads or changes either.
 */
using System.Collections.Generic;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model;

namespace PrefabComponent.ViewModel
{
    public class MultipleHorizontalBarViewModel : BaseViewModel
    {
        private readonly List<HorizontalBarItemViewModel> _barChartTempList = new List<HorizontalBarItemViewModel>();

        private MultipleHorizontalBarModel _model { get; set; } = new MultipleHorizontalBarModel();
    }
}
