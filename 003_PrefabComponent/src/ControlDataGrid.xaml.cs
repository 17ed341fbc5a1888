/*
 * Wraps an inner WPF DataGrid (ControlsDataGrid) as a prefab. Its columns, rows, sort functions
 * and brush keys come from dependency properties that the constructor binds two-way to same-named
 * properties of the DataContext. Setting DataGridColumnsProvider rebuilds the columns through
 * ControlGridColumnFactory, handing each column this control and the current header and border
 * brush keys. Setting DataCollection reassigns the inner ItemsSource. Sort looks up a function by
 * header key and writes its result back to DataCollection, which refreshes the grid and, through
 * the two-way binding, updates the bound source.
 */
namespace PrefabComponent
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Privotec.UI;
    using PrefabComponent.Base;

    /// <summary>
    /// DataGrid
    /// </summary>
    public partial class ControlDataGrid : BasePrefab, IGridInterfaceRefresh, IGridBaseFunc
    {
        public static readonly DependencyProperty DataGridColumnsProviderProperty = DependencyProperty.Register(nameof(DataGridColumnsProvider), typeof(List<ColumnCreate>), typeof(ControlDataGrid), new PropertyMetadata(null, DataGridColumnsOnChanged));

        /// <summary>
        /// Maps a header key to a function that takes the ascending flag and returns the rows in
        /// that order; Sort reads it.
        /// </summary>
        public static readonly DependencyProperty SortFuncsProperty = DependencyProperty.Register(nameof(SortFuncs), typeof(Dictionary<string, Func<bool, IEnumerable>>), typeof(ControlDataGrid), new PropertyMetadata(null, SortFuncsOnChanged));

        /// <summary>
        /// Two-way by default, so the collection that Sort assigns flows back to a bound source;
        /// each new value triggers Refresh.
        /// </summary>
        public static readonly DependencyProperty DataCollectionProperty = DependencyProperty.Register(nameof(DataCollection), typeof(IEnumerable), typeof(ControlDataGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, DataTableOnChanged));

        /// <summary>
        /// The brush properties hold resource keys, not brushes; they are applied with
        /// SetResourceReference, so a resource replaced under the same key updates the grid.
        /// </summary>
        public static readonly DependencyProperty GridBackgroundProperty = DependencyProperty.Register(nameof(GridBackground), typeof(string), typeof(ControlDataGrid), new PropertyMetadata(BrushKeys.F2, GridBackgroundOnChanged));

        public static readonly DependencyProperty GridBorderBrushProperty = DependencyProperty.Register(nameof(GridBorderBrush), typeof(string), typeof(ControlDataGrid), new PropertyMetadata(BrushKeys.L1, GridBorderBrushOnChanged));

        public static readonly DependencyProperty HeaderBackgroundProperty = DependencyProperty.Register(nameof(HeaderBackground), typeof(string), typeof(ControlDataGrid), new PropertyMetadata(BrushKeys.F2, HeaderBackgroundOnChanged));

        /// <summary>
        /// Copy of the last non-empty header key, read when columns are built.
        /// </summary>
        private string _headerBackground = BrushKeys.F2;

        private string _gridBorderBrush = BrushKeys.L1;

        public ControlDataGrid()
        {
            // Binds every dependency property to the same-named property of the DataContext, so a
            // host view model supplies them by name.
            InitBinding();
            InitializeComponent();
        }

        public List<ColumnCreate> DataGridColumnsProvider
        {
            get { return (List<ColumnCreate>)GetValue(DataGridColumnsProviderProperty); }
            set { SetValue(DataGridColumnsProviderProperty, value); }
        }

        /// <summary>
        /// 行高
        /// </summary>
        public double RowHeight
        {
            // Forwards straight to the inner grid; it is not a dependency property, so it can't be
            // a binding target.
            get { return ControlsDataGrid.RowHeight; }
            set { ControlsDataGrid.RowHeight = value; }
        }

        public Dictionary<string, Func<bool, IEnumerable>> SortFuncs
        {
            get { return (Dictionary<string, Func<bool, IEnumerable>>)GetValue(SortFuncsProperty); }
            set { SetValue(SortFuncsProperty, value); }
        }

        public IEnumerable DataCollection
        {
            get { return (IEnumerable)GetValue(DataCollectionProperty); }
            set { SetValue(DataCollectionProperty, value); }
        }

        /// <summary>
        /// SortHeaderKey and IsAisAscending record the last requested sort, stored even when no
        /// sort function matches.
        /// </summary>
        public string SortHeaderKey { get; set; }

        public bool IsAisAscending { get; set; }

        public string GridBackground
        {
            set
            {
                // Null or empty keys are ignored and the previous resource reference stays.
                if (!string.IsNullOrEmpty(value))
                {
                    ControlsDataGrid.SetResourceReference(Control.BackgroundProperty, value);
                    ControlsDataGrid.SetResourceReference(DataGrid.RowBackgroundProperty, value);
                }
            }
        }

        public string GridBorderBrush
        {
            get
            {
                return _gridBorderBrush;
            }

            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // One key drives the outer border and both grid line brushes.
                    ControlsDataGrid.SetResourceReference(Control.BorderBrushProperty, value);
                    ControlsDataGrid.SetResourceReference(DataGrid.HorizontalGridLinesBrushProperty, value);
                    ControlsDataGrid.SetResourceReference(DataGrid.VerticalGridLinesBrushProperty, value);
                    _gridBorderBrush = value;
                }
            }
        }

        public string HeaderBackground
        {
            get
            {
                return _headerBackground;
            }

            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Setting the dependency property also runs HeaderBackgroundOnChanged, which
                    // writes the same field.
                    SetValue(HeaderBackgroundProperty, value);
                    _headerBackground = value;
                }
            }
        }

        private static void SortFuncsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ControlDataGrid).SortFuncs = e.NewValue as Dictionary<string, Func<bool, IEnumerable>>;
        }

        private static void GridBackgroundOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ControlDataGrid).GridBackground = e.NewValue as string;
        }

        private static void GridBorderBrushOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ControlDataGrid).GridBorderBrush = e.NewValue as string;
        }

        private static void HeaderBackgroundOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var key = e.NewValue as string;
            // Only non-empty keys update the field, so columns built later keep the last valid
            // key.
            if (!string.IsNullOrEmpty(key))
            {
                (d as ControlDataGrid)._headerBackground = key;
            }
        }

        private static void DataGridColumnsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ControlDataGrid).DataGridColumnOnChanged(e.NewValue as List<ColumnCreate>);
        }

        /// <summary>
        /// Runs for each new DataCollection value, including one written by Sort.
        /// </summary>
        private static void DataTableOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ControlDataGrid).Refresh();
        }

        private static void SelectFuncsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private void InitBinding()
        {
            SetDataBinding(nameof(DataGridColumnsProvider), DataGridColumnsProviderProperty);
            SetDataBinding(nameof(SortFuncs), SortFuncsProperty);
            SetDataBinding(nameof(DataCollection), DataCollectionProperty);
            SetDataBinding(nameof(GridBackground), GridBackgroundProperty);
            SetDataBinding(nameof(GridBorderBrush), GridBorderBrushProperty);
            SetDataBinding(nameof(HeaderBackground), HeaderBackgroundProperty);
        }

        private void SetDataBinding(string sourcePropertyName, DependencyProperty targetProperty)
        {
            // No Source is set, so the path resolves against the control's DataContext.
            Binding binding = new Binding(sourcePropertyName)
            {
                Mode = BindingMode.TwoWay
            };
            SetBinding(targetProperty, binding);
        }

        public void DataGridColumnOnChanged(List<ColumnCreate> dataGridTemplateColumns)
        {
            UpdateColumns(dataGridTemplateColumns);
        }

        private void UpdateColumns(List<ColumnCreate> dataGridTemplateColumns)
        {
            // A null or empty list leaves the existing columns in place rather than clearing them.
            if (dataGridTemplateColumns == null || dataGridTemplateColumns.Count < 1)
            {
                return;
            }

            ControlsDataGrid.Columns.Clear();
            foreach (var item in dataGridTemplateColumns)
            {
                // The factory is looked up by ColumnName and gets the header brush key current at
                // build time; a later HeaderBackground or GridBorderBrush change is not pushed to
                // existing columns by this class.
                var column = ControlGridColumnFactory.Provider[item.ColumnName].Invoke(HeaderBackground);
                // Gives the column this control as its IGridBaseFunc.
                column.BaseFunc = this;
                column.HeaderWidth = item.HeaderWidth;
                column.InitHeaderTemplate(item, GridBorderBrush);
                column.InitCellTempalte(item);
                ControlsDataGrid.Columns.Add(column);
            }

            // Forces a layout pass so the new columns are measured at once.
            UpdateLayout();
        }

        public void Refresh()
        {
            // Dispatcher.Invoke runs the reset synchronously on the UI thread, so callers on other
            // threads can use Refresh.
            Dispatcher.Invoke(() =>
            {
                // Clearing first makes the grid regenerate its rows even when DataCollection is
                // the same instance, since assigning an unchanged reference raises no change.
                ControlsDataGrid.ItemsSource = null;
                ControlsDataGrid.ItemsSource = DataCollection;
            });
        }

        /// <summary>
        /// RefreshCell and RefreshRow do nothing here; derived classes can override them.
        /// </summary>
        public virtual void RefreshCell(int rowIndex, int colIndex)
        {
        }

        public virtual void RefreshRow(int rowIndex)
        {
        }

        public void Sort(string headerKey, bool isAscending)
        {
            SortHeaderKey = headerKey;
            IsAisAscending = isAscending;

            // Example: Sort("Name", true) with no "Name" entry in SortFuncs only records the key
            // and direction.
            if (string.IsNullOrEmpty(headerKey) || SortFuncs == null || !SortFuncs.ContainsKey(headerKey))
            {
                return;
            }

            // Assigning DataCollection triggers DataTableOnChanged and Refresh, and pushes the
            // sorted collection to the bound source; a function that returns the instance already
            // held raises no change and so no refresh.
            DataCollection = SortFuncs[headerKey].Invoke(isAscending);
        }
    }
}
