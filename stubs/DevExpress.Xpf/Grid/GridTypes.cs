// Stand-in for the small types of DevExpress.Xpf.Grid: enums, event arguments and delegates of
// the grid control and its views, and LookUpEdit (here a ComboBoxEdit).
using System;
using System.Collections;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    /// <summary>Which parts a view measures when it fits column widths.</summary>
    [Flags]
    public enum BestFitArea
    {
        None = 0,
        Header = 1,
        Rows = 2,
        TotalSummary = 4,
        GroupSummary = 8,
        All = Header | Rows | TotalSummary | GroupSummary,
    }

    /// <summary>Whether a column stays put at one side while the others scroll.</summary>
    public enum FixedStyle
    {
        None,
        Left,
        Right,
    }

    /// <summary>Which columns a grid makes by itself from the properties of its rows.</summary>
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew,
        KeepOld,
        RemoveOld,
    }

    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);

    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        public SelectedItemChangedEventArgs(object oldItem, object newItem)
        {
            OldItem = oldItem;
            NewItem = newItem;
        }

        public object OldItem { get; }

        public object NewItem { get; }
    }

    public class ItemsSourceChangedEventArgs : EventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public object OldItemsSource { get; }

        public object NewItemsSource { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>An edit committed in one cell: the row object, the column and the values.</summary>
    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(object row, GridColumn column, object oldValue, object value)
        {
            Row = row;
            Column = column;
            OldValue = oldValue;
            Value = value;
        }

        public object Row { get; }

        public GridColumn Column { get; }

        public object OldValue { get; }

        public object Value { get; }
    }

    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);

    /// <summary>
    /// Asks for (IsGetData) or hands over (IsSetData) the value of an unbound column in the row at
    /// ListSourceRowIndex of the grid's ItemsSource.
    /// </summary>
    public class GridColumnDataEventArgs : EventArgs
    {
        public GridColumnDataEventArgs(GridColumn column, int listSourceRowIndex, bool isGetData, object value)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            IsGetData = isGetData;
            Value = value;
        }

        public GridColumn Column { get; }

        public int ListSourceRowIndex { get; }

        public bool IsGetData { get; }

        public bool IsSetData => !IsGetData;

        public object Value { get; set; }
    }

    /// <summary>A drop-down editor choosing among ItemsSource; it works as a ComboBoxEdit.</summary>
    public class LookUpEdit : ComboBoxEdit
    {
    }
}
