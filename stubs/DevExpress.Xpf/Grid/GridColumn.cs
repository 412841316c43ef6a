// Stand-in for DevExpress.Xpf.Grid.ColumnBase and GridColumn: a column description (field,
// binding, header, templates, editing and visibility switches). A GridControl shows each column
// through a WPF DataGridColumn of its own.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    public abstract class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = Register(nameof(Header), typeof(object), null);
        public static readonly DependencyProperty FieldNameProperty = Register(nameof(FieldName), typeof(string), null);
        public static readonly DependencyProperty CellTemplateProperty = Register(nameof(CellTemplate), typeof(DataTemplate), null);
        public static readonly DependencyProperty CellDisplayTemplateProperty = Register(nameof(CellDisplayTemplate), typeof(DataTemplate), null);
        public static readonly DependencyProperty PrintCellStyleProperty = Register(nameof(PrintCellStyle), typeof(Style), null);
        public static readonly DependencyProperty HeaderStyleProperty = Register(nameof(HeaderStyle), typeof(Style), null);
        public static readonly DependencyProperty AllowEditingProperty = Register(nameof(AllowEditing), typeof(DefaultBoolean), DefaultBoolean.Default);
        public static readonly DependencyProperty AllowSortingProperty = Register(nameof(AllowSorting), typeof(DefaultBoolean), DefaultBoolean.Default);
        public static readonly DependencyProperty VisibleProperty = Register(nameof(Visible), typeof(bool), true);
        public static readonly DependencyProperty ShowInColumnChooserProperty = Register(nameof(ShowInColumnChooser), typeof(bool), true);
        public static readonly DependencyProperty FixedProperty = Register(nameof(Fixed), typeof(FixedStyle), FixedStyle.None);
        public static readonly DependencyProperty WidthProperty = Register(nameof(Width), typeof(double), double.NaN);
        public static readonly DependencyProperty UnboundTypeProperty = Register(nameof(UnboundType), typeof(UnboundColumnType), UnboundColumnType.Bound);

        private BindingBase _binding;

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>The row property the column shows, or the name of an unbound column.</summary>
        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        /// <summary>Binding to the row object giving the cell value; FieldName is used when it is null.</summary>
        public BindingBase Binding
        {
            get => _binding;
            set
            {
                _binding = value;
                OnColumnChanged();
            }
        }

        public DataTemplate CellTemplate
        {
            get => (DataTemplate)GetValue(CellTemplateProperty);
            set => SetValue(CellTemplateProperty, value);
        }

        /// <summary>Template of a cell not being edited; its data context is the cell's data (Value, Row, RowData, Column).</summary>
        public DataTemplate CellDisplayTemplate
        {
            get => (DataTemplate)GetValue(CellDisplayTemplateProperty);
            set => SetValue(CellDisplayTemplateProperty, value);
        }

        /// <summary>Style of the cell when the grid is printed; kept for the printing code.</summary>
        public Style PrintCellStyle
        {
            get => (Style)GetValue(PrintCellStyleProperty);
            set => SetValue(PrintCellStyleProperty, value);
        }

        public Style HeaderStyle
        {
            get => (Style)GetValue(HeaderStyleProperty);
            set => SetValue(HeaderStyleProperty, value);
        }

        public DefaultBoolean AllowEditing
        {
            get => (DefaultBoolean)GetValue(AllowEditingProperty);
            set => SetValue(AllowEditingProperty, value);
        }

        public DefaultBoolean AllowSorting
        {
            get => (DefaultBoolean)GetValue(AllowSortingProperty);
            set => SetValue(AllowSortingProperty, value);
        }

        public bool Visible
        {
            get => (bool)GetValue(VisibleProperty);
            set => SetValue(VisibleProperty, value);
        }

        public bool ShowInColumnChooser
        {
            get => (bool)GetValue(ShowInColumnChooserProperty);
            set => SetValue(ShowInColumnChooserProperty, value);
        }

        public FixedStyle Fixed
        {
            get => (FixedStyle)GetValue(FixedProperty);
            set => SetValue(FixedProperty, value);
        }

        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public UnboundColumnType UnboundType
        {
            get => (UnboundColumnType)GetValue(UnboundTypeProperty);
            set => SetValue(UnboundTypeProperty, value);
        }

        /// <summary>True when the values come from the grid's CustomUnboundColumnData event.</summary>
        public bool IsUnbound => UnboundType != UnboundColumnType.Bound;

        /// <summary>Raised when anything that changes how the column shows has changed.</summary>
        internal event EventHandler ColumnChanged;

        internal void OnColumnChanged()
        {
            ColumnChanged?.Invoke(this, EventArgs.Empty);
        }

        protected static DependencyProperty Register(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(ColumnBase),
                new PropertyMetadata(defaultValue, (d, e) => ((ColumnBase)d).OnColumnChanged()));
        }
    }

    public class GridColumn : ColumnBase
    {
        public static readonly DependencyProperty AllowGroupingProperty =
            DependencyProperty.Register(nameof(AllowGrouping), typeof(DefaultBoolean), typeof(GridColumn), new PropertyMetadata(DefaultBoolean.Default));

        public DefaultBoolean AllowGrouping
        {
            get => (DefaultBoolean)GetValue(AllowGroupingProperty);
            set => SetValue(AllowGroupingProperty, value);
        }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }

    /// <summary>
    /// A total over all rows: SummaryType applied to FieldName, shown with DisplayFormat (a .NET
    /// format string with {0}).
    /// </summary>
    public class GridSummaryItem : DependencyObject
    {
        public string FieldName { get; set; }

        public SummaryItemType SummaryType { get; set; }

        public string DisplayFormat { get; set; }

        /// <summary>The value worked out by the last UpdateTotalSummary.</summary>
        public object Value { get; internal set; }

        /// <summary>Value formatted with DisplayFormat.</summary>
        public string DisplayText
        {
            get
            {
                if (string.IsNullOrEmpty(DisplayFormat))
                {
                    return Convert.ToString(Value, System.Globalization.CultureInfo.CurrentCulture);
                }
                return DisplayFormat.Contains("{") ? string.Format(DisplayFormat, Value) : string.Format("{0:" + DisplayFormat + "}", Value);
            }
        }
    }

    public class GridSummaryItemCollection : ObservableCollection<GridSummaryItem>
    {
    }
}
