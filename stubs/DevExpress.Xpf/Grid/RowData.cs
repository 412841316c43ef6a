// Stand-in for the row and cell data of DevExpress.Xpf.Grid (RowData, GridColumnData,
// GridCellData, EditGridCellData) and GridTableViewBehavior: the objects a grid cell shows. A
// cell's data context is its cell data: Value (the column's value for the row), Row / Data (the
// row object), RowData and Column.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Grid.Native;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The behaviour of a TableView; it makes plain RowData unless a subclass says otherwise.</summary>
    public class GridTableViewBehavior : DataViewBehavior
    {
        public GridTableViewBehavior()
        {
        }

        public GridTableViewBehavior(TableView view)
        {
            View = view;
        }
    }

    /// <summary>The data of one row: its row object and one cell data per column, made on demand.</summary>
    public class RowData : DependencyObject
    {
        public static readonly DependencyProperty RowProperty =
            DependencyProperty.Register(nameof(Row), typeof(object), typeof(RowData), new PropertyMetadata(null, OnRowChanged));

        private readonly Dictionary<ColumnBase, GridColumnData> _cells = new Dictionary<ColumnBase, GridColumnData>();

        public RowData()
        {
        }

        public RowData(DataTreeBuilder treeBuilder, bool allowMRUCache = false)
        {
            TreeBuilder = treeBuilder;
            AllowMRUCache = allowMRUCache;
        }

        public DataTreeBuilder TreeBuilder { get; private set; }

        public bool AllowMRUCache { get; }

        public DataViewBase View => TreeBuilder?.View;

        /// <summary>The row object.</summary>
        public object Row
        {
            get => GetValue(RowProperty);
            set => SetValue(RowProperty, value);
        }

        /// <summary>The cells made so far.</summary>
        public IEnumerable<GridColumnData> CellData => _cells.Values;

        /// <summary>The data of this row's cell in column, made through CreateGridCellDataCore on first use.</summary>
        public GridColumnData GetCellData(ColumnBase column)
        {
            if (!_cells.TryGetValue(column, out GridColumnData cell))
            {
                cell = CreateGridCellDataCore();
                cell.RowData = this;
                cell.Column = column;
                _cells.Add(column, cell);
                cell.Data = Row;
            }
            return cell;
        }

        internal void Attach(DataTreeBuilder treeBuilder, object row)
        {
            if (TreeBuilder == null)
            {
                TreeBuilder = treeBuilder;
            }
            Row = row;
        }

        protected virtual GridColumnData CreateGridCellDataCore()
        {
            return new EditGridCellData();
        }

        private static void OnRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            foreach (GridColumnData cell in ((RowData)d)._cells.Values)
            {
                cell.Data = e.NewValue;
            }
        }
    }

    /// <summary>
    /// The data of one cell. When its row object (Data) changes it calls OnDataChanged, whose base
    /// work reads the cell's Value anew from the column.
    /// </summary>
    public class GridColumnData : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(GridColumnData));

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(object), typeof(GridColumnData), new PropertyMetadata(null, OnDataPropertyChanged));

        public GridColumnData()
        {
        }

        public GridColumnData(RowData rowData)
        {
            RowData = rowData;
        }

        public RowData RowData { get; internal set; }

        public ColumnBase Column { get; internal set; }

        /// <summary>The row object.</summary>
        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        public object Row => Data;

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>Reads Value anew from the column for the current row object.</summary>
        protected virtual void OnDataChanged()
        {
            UpdateValue();
        }

        internal void NotifyDataChanged()
        {
            OnDataChanged();
        }

        internal void UpdateValue()
        {
            BindingOperations.ClearBinding(this, ValueProperty);
            object row = Data;
            if (row == null || Column == null)
            {
                Value = null;
                return;
            }
            if (Column is GridColumn gridColumn && Column.IsUnbound)
            {
                var grid = RowData?.TreeBuilder?.DataControl as GridControl;
                Value = grid?.GetUnboundValue(gridColumn, row);
                return;
            }
            Binding binding = GridColumnBindings.CreateValueBinding(Column, row);
            if (binding != null)
            {
                BindingOperations.SetBinding(this, ValueProperty, binding);
            }
            else
            {
                Value = row;
            }
        }

        private static void OnDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cell = (GridColumnData)d;
            if (cell.Column != null)
            {
                cell.OnDataChanged();
            }
        }
    }

    public class GridCellData : GridColumnData
    {
        public GridCellData()
        {
        }

        public GridCellData(RowData rowData)
            : base(rowData)
        {
        }
    }

    /// <summary>The data of a cell that can be edited.</summary>
    public class EditGridCellData : GridCellData
    {
        public EditGridCellData()
        {
        }

        public EditGridCellData(RowData rowData)
            : base(rowData)
        {
        }
    }

    /// <summary>Bindings from a column to a row object's value.</summary>
    internal static class GridColumnBindings
    {
        /// <summary>
        /// A one-way binding to the column's value on row: a copy of the column's Binding with row as
        /// its source, or a binding to FieldName; null when the column names neither.
        /// </summary>
        public static Binding CreateValueBinding(ColumnBase column, object row, BindingMode mode = BindingMode.OneWay)
        {
            Binding binding;
            if (column.Binding is Binding given)
            {
                binding = new Binding
                {
                    Path = given.Path,
                    Converter = given.Converter,
                    ConverterParameter = given.ConverterParameter,
                    ConverterCulture = given.ConverterCulture,
                    StringFormat = given.StringFormat,
                    TargetNullValue = given.TargetNullValue,
                    FallbackValue = given.FallbackValue,
                };
            }
            else if (!string.IsNullOrEmpty(column.FieldName))
            {
                binding = new Binding(column.FieldName);
            }
            else
            {
                return null;
            }
            binding.Mode = mode;
            if (row != null)
            {
                binding.Source = row;
            }
            return binding;
        }

        /// <summary>The property path the column reads, or null.</summary>
        public static string GetPath(ColumnBase column)
        {
            if (column.Binding is Binding given && given.Path != null)
            {
                return given.Path.Path;
            }
            return column.FieldName;
        }

        /// <summary>Reads a dotted property path from obj by reflection; null when a step is missing.</summary>
        public static object ReadPath(object obj, string path)
        {
            if (obj == null || string.IsNullOrEmpty(path) || path == ".")
            {
                return obj;
            }
            object current = obj;
            foreach (string part in path.Split('.'))
            {
                if (current == null)
                {
                    return null;
                }
                PropertyDescriptor property = TypeDescriptor.GetProperties(current).Find(part, false);
                if (property == null)
                {
                    return null;
                }
                current = property.GetValue(current);
            }
            return current;
        }
    }
}
