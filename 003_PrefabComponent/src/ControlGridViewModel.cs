/*
 * Holds the settings a grid view binds to: column descriptions, sort functions, the item source,
 * frozen column count, row height, reorder and resize switches, and background and border values
 * as strings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PrefabComponent.Base;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PrefabComponent
{
    public partial class ControlGridViewModel : BaseViewModel
    {
        [ObservableProperty]
        public List<ColumnCreate> dataGridColumnsProvider;

        /// <summary>
        /// Keyed by string; each function takes a bool and returns the sequence to display.
        /// </summary>
        [ObservableProperty]
        public Dictionary<string, Func<bool, IEnumerable>> sortFuncs = new Dictionary<string, Func<bool, IEnumerable>>();

        [ObservableProperty]
        public IEnumerable dataCollection;

        [ObservableProperty]
        public int frozenColumnCount;

        [ObservableProperty]
        public double rowHeight;

        [ObservableProperty]
        public bool canUserReorderColumns;

        [ObservableProperty]
        public bool canUserResizeColumns;

        [ObservableProperty]
        public string gridBackground;

        [ObservableProperty]
        public string headerBackground;

        [ObservableProperty]
        public string gridBorderBrush;
	}
}
