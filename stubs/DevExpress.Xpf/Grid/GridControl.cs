// Stand-in for DevExpress.Xpf.Grid.DataControlBase and GridControl: a data grid over ItemsSource
// with described columns, a view, total summaries and unbound columns. It hands its work on to a
// WPF DataGrid: each GridColumn becomes a DataGrid column, selection is kept in SelectedItem, and
// a footer shows the total summaries while the view's ShowTotalSummary is on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid.Native;

namespace DevExpress.Xpf.Grid
{
    public abstract class DataControlBase : HostControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(DataControlBase), new PropertyMetadata(null, OnItemsSourcePropertyChanged));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(DataControlBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemPropertyChanged));

        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register(nameof(View), typeof(DataViewBase), typeof(DataControlBase), new PropertyMetadata(null, OnViewPropertyChanged));

        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyProperty.Register(nameof(AutoGenerateColumns), typeof(AutoGenerateColumnsMode), typeof(DataControlBase), new PropertyMetadata(AutoGenerateColumnsMode.None, OnSettingChanged));

        public static readonly DependencyProperty ShowBorderProperty =
            DependencyProperty.Register(nameof(ShowBorder), typeof(bool), typeof(DataControlBase), new PropertyMetadata(true, OnSettingChanged));

        private int _dataUpdateLevel;

        protected DataControlBase()
        {
            TreeBuilder = new DataTreeBuilder(this);
        }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public DataViewBase View
        {
            get => (DataViewBase)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        /// <summary>With AddNew (or the other non-None modes) the grid adds a column for each row property no column shows.</summary>
        public AutoGenerateColumnsMode AutoGenerateColumns
        {
            get => (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsProperty);
            set => SetValue(AutoGenerateColumnsProperty, value);
        }

        public bool ShowBorder
        {
            get => (bool)GetValue(ShowBorderProperty);
            set => SetValue(ShowBorderProperty, value);
        }

        /// <summary>Kept for the program; the stand-in offers no filter list.</summary>
        public bool AllowColumnMRUFilterList { get; set; }

        /// <summary>Kept for the program; the stand-in offers no filter list.</summary>
        public bool AllowMRUFilterList { get; set; }

        /// <summary>Rows are re-read when a row object reports a property change (WPF bindings do so anyway).</summary>
        public bool AllowLiveDataShaping { get; set; }

        /// <summary>True between BeginDataUpdate and the matching EndDataUpdate.</summary>
        public bool IsUpdateLocked => _dataUpdateLevel > 0;

        protected DataTreeBuilder TreeBuilder { get; }

        public event SelectedItemChangedEventHandler SelectedItemChanged;

        public event EventHandler<ItemsSourceChangedEventArgs> ItemsSourceChanged;

        /// <summary>Holds back redrawing until the matching EndDataUpdate.</summary>
        public void BeginDataUpdate()
        {
            _dataUpdateLevel++;
        }

        /// <summary>Ends a BeginDataUpdate; the last one redraws the rows and summaries.</summary>
        public void EndDataUpdate()
        {
            if (_dataUpdateLevel == 0)
            {
                return;
            }
            _dataUpdateLevel--;
            if (_dataUpdateLevel == 0)
            {
                RefreshData();
            }
        }

        /// <summary>Redraws the rows from the data.</summary>
        public virtual void RefreshData()
        {
        }

        internal virtual void OnViewSettingsChanged()
        {
        }

        protected virtual void OnItemsSourceChanged(object oldValue, object newValue)
        {
            ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs(oldValue, newValue));
        }

        protected virtual void OnSelectedItemChanged(object oldValue, object newValue)
        {
            SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(oldValue, newValue));
        }

        protected virtual void OnViewChanged(DataViewBase oldView, DataViewBase newView)
        {
            if (oldView != null)
            {
                oldView.DataControl = null;
                RemoveLogicalChild(oldView);
            }
            if (newView != null)
            {
                newView.DataControl = this;
                AddLogicalChild(newView);
            }
            OnViewSettingsChanged();
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new List<object>();
                if (View != null)
                {
                    children.Add(View);
                }
                return children.GetEnumerator();
            }
        }

        private static void OnItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataControlBase)d).OnItemsSourceChanged(e.OldValue, e.NewValue);
        }

        private static void OnSelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataControlBase)d).OnSelectedItemChanged(e.OldValue, e.NewValue);
        }

        private static void OnViewPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataControlBase)d).OnViewChanged((DataViewBase)e.OldValue, (DataViewBase)e.NewValue);
        }

        private static void OnSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataControlBase)d).OnViewSettingsChanged();
        }
    }

    public class GridControl : DataControlBase
    {
        private readonly DataGrid _dataGrid;
        private readonly Border _border;
        private readonly WrapPanel _summaryPanel;
        private readonly Dictionary<GridColumn, GridColumnHost> _hosts = new Dictionary<GridColumn, GridColumnHost>();
        private readonly ConditionalWeakTable<object, RowData> _rowData = new ConditionalWeakTable<object, RowData>();
        private bool _syncingSelection;

        public GridControl()
        {
            Columns = new GridColumnCollection();
            TotalSummary = new GridSummaryItemCollection();

            _dataGrid = new DataGrid
            {
                AutoGenerateColumns = false,
                CanUserAddRows = false,
                CanUserDeleteRows = false,
                SelectionMode = DataGridSelectionMode.Single,
                SelectionUnit = DataGridSelectionUnit.FullRow,
                HeadersVisibility = DataGridHeadersVisibility.Column,
                EnableRowVirtualization = true,
            };
            _dataGrid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { Source = this, Converter = EnumerableConverter.Instance });
            _dataGrid.SelectionChanged += OnDataGridSelectionChanged;
            _dataGrid.AutoGeneratingColumn += OnAutoGeneratingColumn;
            _dataGrid.CellEditEnding += OnCellEditEnding;
            _dataGrid.PreviewMouseRightButtonDown += OnPreviewMouseRightButtonDown;

            _summaryPanel = new WrapPanel { Visibility = Visibility.Collapsed, Margin = new Thickness(2) };
            DockPanel.SetDock(_summaryPanel, Dock.Bottom);
            var dock = new DockPanel();
            dock.Children.Add(_summaryPanel);
            dock.Children.Add(_dataGrid);
            _border = new Border { Child = dock, BorderBrush = SystemColors.ControlDarkBrush, BorderThickness = new Thickness(1) };
            HostedChild = _border;

            Columns.CollectionChanged += OnColumnsChanged;
            TotalSummary.CollectionChanged += (sender, e) => UpdateTotalSummary();
        }

        public GridColumnCollection Columns { get; }

        public GridSummaryItemCollection TotalSummary { get; }

        /// <summary>Asked for the values of unbound columns (and told of edits to them).</summary>
        public event GridColumnDataEventHandler CustomUnboundColumnData;

        /// <summary>
        /// Writes the layout of the columns as XML: for each column, by its place in Columns, its
        /// display position, whether it is shown and its width when one is set.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            new XElement("Layout", Columns.Select((column, index) => new XElement("Column",
                new XAttribute("Index", index),
                new XAttribute("DisplayIndex", _hosts[column].DisplayIndex),
                new XAttribute("Visible", column.Visible),
                new XAttribute("Width", _hosts[column].Width.IsAbsolute ? _hosts[column].Width.Value : double.NaN)))).Save(stream);
        }

        /// <summary>
        /// Restores a layout written by SaveLayoutToStream; a column it does not name keeps its own.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            foreach (XElement element in XElement.Load(stream).Elements("Column").OrderBy(element => (int)element.Attribute("DisplayIndex")))
            {
                int index = (int)element.Attribute("Index");
                if (index < Columns.Count)
                {
                    Columns[index].Visible = (bool)element.Attribute("Visible");
                    Columns[index].Width = (double)element.Attribute("Width");
                    _hosts[Columns[index]].ApplyWidth((View as TableView)?.AutoWidth ?? false);
                    _hosts[Columns[index]].DisplayIndex = Math.Min((int)element.Attribute("DisplayIndex"), _dataGrid.Columns.Count - 1);
                }
            }
        }

        /// <summary>Works out every total summary anew and shows them in the footer.</summary>
        public void UpdateTotalSummary()
        {
            List<object> rows = EnumerateRows().ToList();
            foreach (GridSummaryItem item in TotalSummary)
            {
                item.Value = ComputeSummary(item, rows);
            }
            ShowSummaries();
        }

        /// <summary>The stand-in shows no groups, so there are no group summaries to work out.</summary>
        public void UpdateGroupSummary()
        {
        }

        public override void RefreshData()
        {
            if (IsUpdateLocked)
            {
                return;
            }
            _dataGrid.Items.Refresh();
            UpdateTotalSummary();
        }

        /// <summary>The value of an unbound column for row, asked of CustomUnboundColumnData.</summary>
        public object GetUnboundValue(GridColumn column, object row)
        {
            var args = new GridColumnDataEventArgs(column, GetListSourceIndex(row), true, null);
            CustomUnboundColumnData?.Invoke(this, args);
            return args.Value;
        }

        /// <summary>The row data of row, made through the view's behaviour on first use.</summary>
        public RowData GetRowData(object row)
        {
            if (row == null)
            {
                return null;
            }
            if (!_rowData.TryGetValue(row, out RowData rowData))
            {
                DataViewBase view = View ?? (View = new TableView());
                rowData = view.ViewBehavior.CreateRowData(TreeBuilder, row);
                _rowData.Add(row, rowData);
            }
            return rowData;
        }

        internal void BestFitColumns(BestFitArea area)
        {
            DataGridLengthUnitType unit = area.HasFlag(BestFitArea.Rows)
                ? (area.HasFlag(BestFitArea.Header) ? DataGridLengthUnitType.Auto : DataGridLengthUnitType.SizeToCells)
                : DataGridLengthUnitType.SizeToHeader;
            foreach (DataGridColumn column in _dataGrid.Columns)
            {
                // Resetting to a fixed width first makes the grid measure the content again.
                column.Width = new DataGridLength(0);
                column.Width = new DataGridLength(1, unit);
            }
        }

        /// <summary>
        /// Moves the columns fixed at the left to the front, where the DataGrid keeps them from
        /// scrolling.
        /// </summary>
        internal void UpdateFixedColumns()
        {
            List<GridColumnHost> fixedHosts = _dataGrid.Columns.OfType<GridColumnHost>().Where(h => h.Column.Fixed == FixedStyle.Left).ToList();
            for (int i = 0; i < fixedHosts.Count; i++)
            {
                fixedHosts[i].DisplayIndex = i;
            }
            _dataGrid.FrozenColumnCount = fixedHosts.Count;
        }

        internal override void OnViewSettingsChanged()
        {
            _border.BorderThickness = new Thickness(ShowBorder ? 1 : 0);
            _dataGrid.AutoGenerateColumns = AutoGenerateColumns != AutoGenerateColumnsMode.None;
            DataViewBase view = View;
            _dataGrid.IsReadOnly = view != null && !view.AllowEditing;
            if (view is TableView table)
            {
                Style rowStyle = table.RowStyle;
                _dataGrid.RowStyle = rowStyle != null && (rowStyle.TargetType == null || rowStyle.TargetType.IsAssignableFrom(typeof(DataGridRow))) ? rowStyle : null;
                foreach (GridColumnHost host in _hosts.Values)
                {
                    host.ApplyWidth(table.AutoWidth);
                }
            }
            _dataGrid.ContextMenu = CreateRowMenu(view);
            ShowSummaries();
        }

        protected override void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= OnSourceCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += OnSourceCollectionChanged;
            }
            base.OnItemsSourceChanged(oldValue, newValue);
            UpdateTotalSummary();
        }

        protected override void OnSelectedItemChanged(object oldValue, object newValue)
        {
            if (!_syncingSelection)
            {
                _syncingSelection = true;
                try
                {
                    _dataGrid.SelectedItem = newValue;
                }
                finally
                {
                    _syncingSelection = false;
                }
            }
            base.OnSelectedItemChanged(oldValue, newValue);
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new List<object>();
                IEnumerator baseChildren = base.LogicalChildren;
                while (baseChildren.MoveNext())
                {
                    children.Add(baseChildren.Current);
                }
                children.AddRange(Columns);
                return children.GetEnumerator();
            }
        }

        /// <summary>Rows added, removed or replaced change the totals.</summary>
        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!IsUpdateLocked)
            {
                UpdateTotalSummary();
            }
        }

        private IEnumerable<object> EnumerateRows()
        {
            if (ItemsSource is IEnumerable rows)
            {
                foreach (object row in rows)
                {
                    yield return row;
                }
            }
        }

        private int GetListSourceIndex(object row)
        {
            if (ItemsSource is IList list)
            {
                return list.IndexOf(row);
            }
            int index = 0;
            foreach (object candidate in EnumerateRows())
            {
                if (Equals(candidate, row))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Folds the values of the summary's field over the rows. Sum and Average take the values
        /// that convert to decimal; Min and Max compare the values that are comparable; Count counts
        /// the rows.
        /// </summary>
        private object ComputeSummary(GridSummaryItem item, IList<object> rows)
        {
            if (item.SummaryType == SummaryItemType.Count)
            {
                return rows.Count;
            }
            GridColumn column = Columns.FirstOrDefault(c => c.FieldName == item.FieldName);
            IEnumerable<object> values = rows.Select(row => column != null && column.IsUnbound
                ? GetUnboundValue(column, row)
                : GridColumnBindings.ReadPath(row, column != null ? GridColumnBindings.GetPath(column) : item.FieldName))
                .Where(v => v != null);
            switch (item.SummaryType)
            {
                case SummaryItemType.Sum:
                case SummaryItemType.Average:
                    var numbers = new List<decimal>();
                    foreach (object value in values)
                    {
                        if (TryToDecimal(value, out decimal number))
                        {
                            numbers.Add(number);
                        }
                    }
                    if (item.SummaryType == SummaryItemType.Sum)
                    {
                        return numbers.Sum();
                    }
                    return numbers.Count == 0 ? (object)null : numbers.Average();
                case SummaryItemType.Min:
                    return values.OfType<IComparable>().DefaultIfEmpty().Aggregate((a, b) => a == null || (b != null && b.CompareTo(a) < 0) ? b : a);
                case SummaryItemType.Max:
                    return values.OfType<IComparable>().DefaultIfEmpty().Aggregate((a, b) => a == null || (b != null && b.CompareTo(a) > 0) ? b : a);
                default:
                    return null;
            }
        }

        private static bool TryToDecimal(object value, out decimal number)
        {
            number = 0;
            if (value is IConvertible convertible && !(value is string) && !(value is DateTime) && !(value is bool))
            {
                try
                {
                    number = convertible.ToDecimal(System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
                catch (InvalidCastException)
                {
                }
            }
            return false;
        }

        private void ShowSummaries()
        {
            _summaryPanel.Children.Clear();
            bool show = View != null && View.ShowTotalSummary && TotalSummary.Count > 0;
            _summaryPanel.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            if (!show)
            {
                return;
            }
            foreach (GridSummaryItem item in TotalSummary)
            {
                GridColumn column = Columns.FirstOrDefault(c => c.FieldName == item.FieldName);
                string caption = Convert.ToString(column?.Header ?? item.FieldName);
                _summaryPanel.Children.Add(new TextBlock
                {
                    Margin = new Thickness(4, 0, 8, 0),
                    Text = string.IsNullOrEmpty(caption) ? item.DisplayText : caption + ": " + item.DisplayText,
                });
            }
        }

        private ContextMenu CreateRowMenu(DataViewBase view)
        {
            if (view == null || view.RowCellMenuCustomizations.Count == 0)
            {
                return null;
            }
            var menu = new ContextMenu();
            foreach (BarItem item in view.RowCellMenuCustomizations)
            {
                menu.Items.Add(BarVisuals.CreateMenuEntry(item, null));
            }
            return menu;
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (KeyValuePair<GridColumn, GridColumnHost> pair in _hosts.ToList())
                {
                    RemoveColumn(pair.Key);
                }
            }
            if (e.OldItems != null)
            {
                foreach (GridColumn column in e.OldItems)
                {
                    RemoveColumn(column);
                }
            }
            if (e.NewItems != null)
            {
                int index = e.NewStartingIndex;
                foreach (GridColumn column in e.NewItems)
                {
                    AddColumn(column, index < 0 ? _dataGrid.Columns.Count : Math.Min(index, _dataGrid.Columns.Count));
                    if (index >= 0)
                    {
                        index++;
                    }
                }
            }
        }

        private void AddColumn(GridColumn column, int index)
        {
            var host = new GridColumnHost(this, column);
            _hosts[column] = host;
            AddLogicalChild(column);
            _dataGrid.Columns.Insert(index, host);
            host.ApplyWidth((View as TableView)?.AutoWidth ?? false);
            UpdateFixedColumns();
            RemoveGeneratedColumn(column.FieldName);
        }

        private void RemoveColumn(GridColumn column)
        {
            if (_hosts.TryGetValue(column, out GridColumnHost host))
            {
                _hosts.Remove(column);
                _dataGrid.Columns.Remove(host);
                host.Detach();
                RemoveLogicalChild(column);
            }
        }

        private void RemoveGeneratedColumn(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                return;
            }
            DataGridColumn generated = _dataGrid.Columns.FirstOrDefault(c => c.IsAutoGenerated && c.SortMemberPath == fieldName);
            if (generated != null)
            {
                _dataGrid.Columns.Remove(generated);
            }
        }

        private void OnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // A property already shown by a described column gets no second column.
            if (Columns.Any(c => c.FieldName == e.PropertyName))
            {
                e.Cancel = true;
            }
        }

        private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_syncingSelection || !ReferenceEquals(e.OriginalSource, _dataGrid))
            {
                return;
            }
            _syncingSelection = true;
            try
            {
                SelectedItem = _dataGrid.SelectedItem;
            }
            finally
            {
                _syncingSelection = false;
            }
        }

        private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right click selects the row under the mouse, so the row menu acts on that row.
            DependencyObject element = e.OriginalSource as DependencyObject;
            while (element != null && !(element is DataGridRow))
            {
                element = element is Visual || element is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(element)
                    : LogicalTreeHelper.GetParent(element);
            }
            if (element is DataGridRow row)
            {
                _dataGrid.SelectedItem = row.Item;
            }
        }

        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction != DataGridEditAction.Commit || !(e.Column is GridColumnHost host))
            {
                return;
            }
            object row = e.Row.Item;
            GridColumn column = host.Column;
            object oldValue = column.IsUnbound ? GetUnboundValue(column, row) : GridColumnBindings.ReadPath(row, GridColumnBindings.GetPath(column));
            // The edited value reaches the row object after this event, so CellValueChanged is
            // raised once the grid has written it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                object value = column.IsUnbound ? GetUnboundValue(column, row) : GridColumnBindings.ReadPath(row, GridColumnBindings.GetPath(column));
                if (View is GridViewBase view)
                {
                    view.RaiseCellValueChanged(new CellValueChangedEventArgs(row, column, oldValue, value));
                }
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>Lets a DataGrid show any enumerable given as ItemsSource.</summary>
        private sealed class EnumerableConverter : IValueConverter
        {
            public static readonly EnumerableConverter Instance = new EnumerableConverter();

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return value as IEnumerable;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return value;
            }
        }
    }

    /// <summary>
    /// The WPF DataGrid column showing one GridColumn. A cell shows the column's
    /// CellDisplayTemplate over the cell's data, or else its value as text; an editable bound column
    /// edits the value in a TextBox.
    /// </summary>
    internal sealed class GridColumnHost : DataGridColumn
    {
        private readonly GridControl _grid;

        public GridColumnHost(GridControl grid, GridColumn column)
        {
            _grid = grid;
            Column = column;
            Column.ColumnChanged += OnColumnChanged;
            ApplyColumn();
        }

        public GridColumn Column { get; }

        public void Detach()
        {
            Column.ColumnChanged -= OnColumnChanged;
        }

        public void ApplyWidth(bool autoWidth)
        {
            if (!double.IsNaN(Column.Width))
            {
                Width = new DataGridLength(Column.Width);
            }
            else
            {
                Width = autoWidth ? new DataGridLength(1, DataGridLengthUnitType.Star) : DataGridLength.Auto;
            }
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (dataItem == null || dataItem == CollectionView.NewItemPlaceholder)
            {
                return null;
            }
            GridColumnData cellData = _grid.GetRowData(dataItem).GetCellData(Column);
            if (Column.IsUnbound)
            {
                // Unbound values are not observed, so they are asked for again whenever the
                // cell is drawn anew.
                cellData.NotifyDataChanged();
            }
            DataTemplate template = Column.CellDisplayTemplate ?? Column.CellTemplate;
            if (template != null)
            {
                return new ContentPresenter { Content = cellData, ContentTemplate = template };
            }
            var text = new TextBlock { Margin = new Thickness(2, 0, 2, 0), VerticalAlignment = VerticalAlignment.Center };
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(GridColumnData.Value)) { Source = cellData, Mode = BindingMode.OneWay });
            return text;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            Binding binding = GridColumnBindings.CreateValueBinding(Column, null, BindingMode.TwoWay);
            if (binding == null || Column.IsUnbound)
            {
                return GenerateElement(cell, dataItem);
            }
            binding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            var box = new TextBox { BorderThickness = new Thickness(0), Padding = new Thickness(0) };
            box.SetBinding(TextBox.TextProperty, binding);
            return box;
        }

        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            if (editingElement is TextBox box)
            {
                box.Focus();
                box.SelectAll();
                return box.Text;
            }
            return null;
        }

        protected override void CancelCellEdit(FrameworkElement editingElement, object uneditedValue)
        {
            if (editingElement is TextBox box)
            {
                box.Text = (string)uneditedValue;
            }
        }

        protected override bool CommitCellEdit(FrameworkElement editingElement)
        {
            if (editingElement is TextBox box)
            {
                BindingExpression expression = box.GetBindingExpression(TextBox.TextProperty);
                expression?.UpdateSource();
                return expression == null || !expression.HasError;
            }
            return true;
        }

        private void OnColumnChanged(object sender, EventArgs e)
        {
            ApplyColumn();
        }

        private void ApplyColumn()
        {
            Header = Column.Header;
            Visibility = Column.Visible ? Visibility.Visible : Visibility.Collapsed;
            string path = GridColumnBindings.GetPath(Column);
            SortMemberPath = Column.IsUnbound ? null : path;
            CanUserSort = Column.AllowSorting != DefaultBoolean.False && !string.IsNullOrEmpty(SortMemberPath);
            IsReadOnly = Column.AllowEditing == DefaultBoolean.False || Column.IsUnbound || string.IsNullOrEmpty(path);
            Style headerStyle = Column.HeaderStyle;
            HeaderStyle = headerStyle != null && (headerStyle.TargetType == null || headerStyle.TargetType.IsAssignableFrom(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader))) ? headerStyle : null;
            if (!double.IsNaN(Column.Width))
            {
                Width = new DataGridLength(Column.Width);
            }
            if (DataGridOwner != null)
            {
                _grid.UpdateFixedColumns();
            }
        }
    }
}
