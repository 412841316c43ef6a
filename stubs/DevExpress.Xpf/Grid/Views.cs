// Stand-in for the views of DevExpress.Xpf.Grid (DataViewBase, GridViewBase, TableView): the
// settings of how a GridControl shows its rows. The view hands them on to the grid's WPF DataGrid:
// column widths (AutoWidth, BestFitColumns), row style, the row context menu
// (RowCellMenuCustomizations), the total summary footer, and CellValueChanged after an edit.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.Native;

namespace DevExpress.Xpf.Grid
{
    public abstract class DataViewBase : FrameworkContentElement
    {
        public static readonly DependencyProperty ShowTotalSummaryProperty =
            DependencyProperty.Register(nameof(ShowTotalSummary), typeof(bool), typeof(DataViewBase), new PropertyMetadata(false, OnViewSettingChanged));

        public static readonly DependencyProperty AllowEditingProperty =
            DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true, OnViewSettingChanged));

        private DataViewBehavior _viewBehavior;

        protected DataViewBase()
        {
            RowCellMenuCustomizations = new BarItemCollection();
            RowCellMenuCustomizations.CollectionChanged += (sender, e) => DataControl?.OnViewSettingsChanged();
        }

        /// <summary>The grid this view belongs to.</summary>
        public DataControlBase DataControl { get; internal set; }

        public bool ShowTotalSummary
        {
            get => (bool)GetValue(ShowTotalSummaryProperty);
            set => SetValue(ShowTotalSummaryProperty, value);
        }

        public bool AllowEditing
        {
            get => (bool)GetValue(AllowEditingProperty);
            set => SetValue(AllowEditingProperty, value);
        }

        /// <summary>Items shown in the context menu of a row's cells.</summary>
        public BarItemCollection RowCellMenuCustomizations { get; }

        /// <summary>The behaviour that makes row data for this view; made on first use by CreateViewBehavior.</summary>
        public DataViewBehavior ViewBehavior
        {
            get
            {
                if (_viewBehavior == null)
                {
                    _viewBehavior = CreateViewBehavior();
                    _viewBehavior.View = this;
                }
                return _viewBehavior;
            }
        }

        protected virtual DataViewBehavior CreateViewBehavior()
        {
            return new DataViewBehavior();
        }

        protected static void OnViewSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataViewBase)d).DataControl?.OnViewSettingsChanged();
        }
    }

    public abstract class GridViewBase : DataViewBase
    {
        public event CellValueChangedEventHandler CellValueChanged;

        internal void RaiseCellValueChanged(CellValueChangedEventArgs e)
        {
            OnCellValueChanged(e);
        }

        protected virtual void OnCellValueChanged(CellValueChangedEventArgs e)
        {
            CellValueChanged?.Invoke(this, e);
        }
    }

    public class TableView : GridViewBase
    {
        public static readonly DependencyProperty AutoWidthProperty =
            DependencyProperty.Register(nameof(AutoWidth), typeof(bool), typeof(TableView), new PropertyMetadata(false, OnViewSettingChanged));

        public static readonly DependencyProperty RowStyleProperty =
            DependencyProperty.Register(nameof(RowStyle), typeof(Style), typeof(TableView), new PropertyMetadata(null, OnViewSettingChanged));

        public static readonly DependencyProperty AllowBestFitProperty =
            DependencyProperty.Register(nameof(AllowBestFit), typeof(bool), typeof(TableView), new PropertyMetadata(true));

        public static readonly DependencyProperty BestFitAreaProperty =
            DependencyProperty.Register(nameof(BestFitArea), typeof(BestFitArea), typeof(TableView), new PropertyMetadata(BestFitArea.All));

        public static readonly DependencyProperty BestFitModeProperty =
            DependencyProperty.Register(nameof(BestFitMode), typeof(BestFitMode), typeof(TableView), new PropertyMetadata(BestFitMode.Default));

        /// <summary>Columns share the grid's width instead of each taking its own.</summary>
        public bool AutoWidth
        {
            get => (bool)GetValue(AutoWidthProperty);
            set => SetValue(AutoWidthProperty, value);
        }

        /// <summary>Style of the rows; used when it suits a WPF DataGridRow.</summary>
        public Style RowStyle
        {
            get => (Style)GetValue(RowStyleProperty);
            set => SetValue(RowStyleProperty, value);
        }

        public bool AllowBestFit
        {
            get => (bool)GetValue(AllowBestFitProperty);
            set => SetValue(AllowBestFitProperty, value);
        }

        public BestFitArea BestFitArea
        {
            get => (BestFitArea)GetValue(BestFitAreaProperty);
            set => SetValue(BestFitAreaProperty, value);
        }

        public BestFitMode BestFitMode
        {
            get => (BestFitMode)GetValue(BestFitModeProperty);
            set => SetValue(BestFitModeProperty, value);
        }

        /// <summary>Sizes every column to its content (header and cells), when AllowBestFit is on.</summary>
        public void BestFitColumns()
        {
            if (!AllowBestFit)
            {
                return;
            }
            (DataControl as GridControl)?.BestFitColumns(BestFitArea);
        }

        protected override DataViewBehavior CreateViewBehavior()
        {
            return new GridTableViewBehavior();
        }
    }
}

namespace DevExpress.Xpf.Grid.Native
{
    /// <summary>
    /// Makes the row data of a view: one RowData for each row object, whose cells are made by the
    /// RowData. Subclasses choose the RowData class through CreateRowDataCore.
    /// </summary>
    public class DataViewBehavior
    {
        public DataViewBase View { get; internal set; }

        /// <summary>A new RowData for row, made by CreateRowDataCore.</summary>
        public RowData CreateRowData(DataTreeBuilder builder, object row)
        {
            RowData rowData = CreateRowDataCore(builder, false);
            rowData.Attach(builder, row);
            return rowData;
        }

        protected virtual RowData CreateRowDataCore(DataTreeBuilder builder, bool allowMRUCache)
        {
            return new RowData(builder, allowMRUCache);
        }
    }

    /// <summary>What a row data needs to know about the grid it belongs to.</summary>
    public class DataTreeBuilder
    {
        public DataTreeBuilder(DataControlBase dataControl)
        {
            DataControl = dataControl;
        }

        public DataControlBase DataControl { get; }

        public DataViewBase View => DataControl?.View;
    }
}
