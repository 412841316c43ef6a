/*
 * Builds and configures a DevExpress WPF GridControl over a list of T. Callers add typed columns,
 * total summaries, a row style and row-cell context menu items. Each column's display template and
 * print style come from XAML text formatted from resource strings and parsed with XamlReader.
 * Columns added with totalSummary set also get a hidden unbound column whose cells are
 * ValueFlashElement objects bound to the same property, cached per row index in recycler. The
 * collection-change handler re-keys that cache as rows move, so data must be attached through
 * SetItemsSource.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using PortfolioManager.BusinessModel;
using PortfolioManager.UI.PrintableControl;
using PortfolioManager.UI.ValueConverter;
using PortfolioManager.Util.Binding;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Views;

/// <summary>
/// Wraps one grid and its table view for a fixed row type T and exposes the selected row as a
/// bindable property.
/// </summary>
public sealed class GridBuilder<T> : SimpleBindableObject
{

    /// <summary>
    /// Creates the caches, the view and the grid, then hooks the grid events and the selection
    /// binding. Columns, summaries and menus are added afterwards through the public methods.
    /// </summary>
    public GridBuilder()
    {
        recycler = new AutoCreateDictionary<int, AutoCreateDictionary<string, ValueFlashElement>>();
        _barSubItems = new Dictionary<string, BarSubItem>();
        _barButtonItems = new Dictionary<string, BarButtonItem>();

        // The view turns off auto width and allows smart best-fit over all cells, so columns are
        // sized to their content rather than stretched to the grid width.
        _tableView = new CustomTableView()
        {
            AutoWidth = false,
            AllowBestFit = true,
            BestFitArea = BestFitArea.All,
            BestFitMode = DevExpress.Xpf.Core.BestFitMode.Smart,
        };
        // Any cell edit recalculates the group and total summaries, so footers added by
        // AddTotalSummary follow edited values.
        _tableView.CellValueChanged += (a, b) =>
        {
            Grid.UpdateGroupSummary();
            Grid.UpdateTotalSummary();
        };

        // Live data shaping lets sorting, filtering and grouping react to property changes on the
        // row objects, not just to list changes.
        _grid = new GridControl()
        {
            ShowBorder = false,
            AllowColumnMRUFilterList = true,
            AllowMRUFilterList = true,
            AllowLiveDataShaping = true,
            View = _tableView,
        };

        Grid.View.ShowTotalSummary = true;

        // Supplies cell values for the hidden unbound columns made by SetVirtualColumn; bound
        // columns are not affected.
        Grid.CustomUnboundColumnData += (a, b) =>
        {

            if (b.Column == null) { return; }
            // Only reads are handled; when the grid pushes a value back into an unbound column,
            // nothing is stored.
            if (!b.IsGetData) { return; }

            // Virtual columns are recognized by the "__virtual__" field-name prefix that
            // GetRecycledFieldName adds.
            if (IsVirtualFieldName(b.Column))
            {
                // The same ValueFlashElement is reused for a given row index and field on every
                // request, so one element lives per visible cell rather than one per request.
                var template = GetRecycledValue(b.ListSourceRowIndex, b.Column.FieldName);
                // The cast needs ItemsSource to be an IList<T>; SetItemsSource's constraint
                // guarantees this, but any other kind of source assigned to the grid leaves list
                // null and the indexer below throws.
                IList<T> list = Grid.ItemsSource as IList<T>;
                // The Tag holds the original property path (dots kept), so the binding reads the
                // real property, for example "Position.Value" rather than the mangled field name.
                string bindingPath = (string)b.Column.Tag;

                // The row object at the list-source index is the binding source, so the element
                // tracks that item's property as it changes.
                Binding newB = new Binding()
                {
                    Source = list[b.ListSourceRowIndex],
                    Path = new System.Windows.PropertyPath(bindingPath),
                };

                // Rebinding on each request points a recycled element at whichever item now sits
                // at its index.
                template.SetBinding(ValueFlashElement.ValueProperty, newB);

                // The cell value is the element itself, so templates can reach its properties
                // through the hidden field name.
                b.Value = template;
            }

        };

        BindingHelper.BindProperty<GridBuilder<T>, T>(Grid, DataControlBase.SelectedItemProperty, this, x => x.SelectedItem, a => a.Mode = BindingMode.TwoWay);
    }
    GridControl _grid;
    TableView _tableView;

    public GridControl Grid => _grid;
    public TableView TableView => _tableView;

    /// <summary>
    /// Cache of flash elements keyed first by row index in the source list, then by virtual field
    /// name. It is re-keyed by OncollectionChanged and read by GetRecycledValue.
    /// </summary>
    AutoCreateDictionary<int, AutoCreateDictionary<string, ValueFlashElement>> recycler;

    /// <summary>
    /// Submenus by group key; AddSubMenuButton can only attach buttons to groups registered here by
    /// AddSubMenu.
    /// </summary>
    readonly Dictionary<string, BarSubItem> _barSubItems;

    /// <summary>
    /// Read-only view of every menu button made by this builder, whether top-level or inside a
    /// submenu, keyed by the key it was added with.
    /// </summary>
    public IReadOnlyDictionary<string, BarButtonItem> RowCellMenuButtons => _barButtonItems;

    /// <summary>
    /// Top-level and submenu buttons share one dictionary, so their keys must be unique across both
    /// kinds; Dictionary.Add throws on a repeated key.
    /// </summary>
    readonly Dictionary<string, BarButtonItem> _barButtonItems;

    static bool IsVirtualFieldName(GridColumn gridColumn) => gridColumn.FieldName.StartsWith("__virtual__");
    /// <summary>
    /// Dots become underscores so the hidden field name is a single path segment. For example,
    /// "Position.Value" gives "__virtual__Position_Value", and appending "." plus a property name
    /// then forms a two-step path.
    /// </summary>
    static string GetRecycledFieldName(string propertyName) => "__virtual__" + propertyName.Replace('.', '_');
    private void Grid_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
    {
        if (e.Column == null) { return; }
        if (!e.IsGetData) { return; }

        if (IsVirtualFieldName(e.Column))
        {
            var template = GetRecycledValue(e.ListSourceRowIndex, e.Column.FieldName);
            IList<T> list = Grid.ItemsSource as IList<T>;
            string bindingPath = (string)e.Column.Tag;

            Binding newB = new Binding()
            {
                Source = list[e.ListSourceRowIndex],
                Path = new System.Windows.PropertyPath(bindingPath),
            };

            template.SetBinding(ValueFlashElement.ValueProperty, newB);

            e.Value = template;
        }
    }
    /// <summary>
    /// The first GetOrCreate gives the per-row map for this index, and the second gives the element
    /// for this field within it.
    /// </summary>
    ValueFlashElement GetRecycledValue(int index, string propertyName)
    {
        var rowDictionary = recycler.GetOrCreate(index);
        var value = rowDictionary.GetOrCreate(propertyName);
        return value;
    }

    /// <summary>
    /// The constraint ensures the source is both an IList&lt;T&gt;, which the unbound handler
    /// indexes, and a change notifier, which keeps recycler aligned with row indices.
    /// </summary>
    public void SetItemsSource<ItemsSourceT>(ItemsSourceT itemsSource) where ItemsSourceT : IList<T>, INotifyCollectionChanged
    {
        // Detaching from the previous source first means an old list no longer re-keys the cache.
        // Setting the same source twice leaves a single subscription.
        if (Grid.ItemsSource is INotifyCollectionChanged a)
        {
            a.CollectionChanged -= OncollectionChanged;
        }


        // Subscribing before the grid receives the list means the cache handler is in place before
        // any later change is raised.
        itemsSource.CollectionChanged += OncollectionChanged;

        Grid.ItemsSource = itemsSource;

    }

    /// <summary>
    /// Keeps recycler keys equal to list positions so each cached element follows its item when
    /// rows shift. The sender is the list after the change.
    /// </summary>
    private void OncollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        var list = (IList<T>)sender;
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:

                // Shifts cached entries up by the number of inserted items, walking downward so a
                // move never overwrites an entry not yet moved. For example, inserting 1 item at
                // index 2 into 4 items gives Count 5, so i runs 5, 4, 3 and moves key 4 to 5, key
                // 3 to 4 and key 2 to 3. Key 2 is then free for the new row.
                for (int i = list.Count; i >= e.NewStartingIndex + e.NewItems.Count; i--)
                {
                    AutoCreateDictionary<string, ValueFlashElement> row;
                    if (recycler.TryGetValue(i - e.NewItems.Count, out row) == true)
                    {
                        // Removing before re-adding lets the indexer assign the row map without
                        // leaving a duplicate under the old key.
                        recycler.Remove(i - e.NewItems.Count);
                        recycler[i] = row;
                    }
                }
                break;
            // Drops the removed row's entry, then moves each later key down by one.
            case NotifyCollectionChangedAction.Remove:
                recycler.Remove(e.OldStartingIndex);
                // This walks upward so each target key has already been vacated. For example,
                // removing index 1 from 4 items gives Count 3, so i runs 2 and 3 and moves key 2
                // to 1 and key 3 to 2.
                for (int i = e.OldStartingIndex + 1; i < list.Count + 1; i++)
                {
                    AutoCreateDictionary<string, ValueFlashElement> row;
                    if (recycler.TryGetValue(i, out row) == true)
                    {
                        recycler.Remove(i);
                        recycler[i - 1] = row;
                    }
                }
                break;
            // A replaced item loses its cached entry, so the next read creates a fresh element for
            // the new object.
            case NotifyCollectionChangedAction.Replace:
                recycler.Remove(e.NewStartingIndex);
                break;
            // Swaps the entries at the old and new positions. Each one is taken out before either
            // is written back, so neither overwrites the other.
            case NotifyCollectionChangedAction.Move:
                bool foundRows1 = false;
                bool foundRows2 = false;

                AutoCreateDictionary<string, ValueFlashElement> row1;
                if (recycler.TryGetValue(e.OldStartingIndex, out row1) == true)
                {
                    recycler.Remove(e.OldStartingIndex);
                    foundRows1 = true;
                }

                AutoCreateDictionary<string, ValueFlashElement> row2;
                if (recycler.TryGetValue(e.NewStartingIndex, out row2) == true)
                {
                    recycler.Remove(e.NewStartingIndex);
                    foundRows2 = true;
                }

                if (foundRows1)
                {
                    recycler[e.NewStartingIndex] = row1;
                }

                if (foundRows2)
                {
                    recycler[e.OldStartingIndex] = row2;
                }

                break;
            // A reset can reorder or replace everything, so all cached elements are dropped and
            // rebuilt on demand.
            case NotifyCollectionChangedAction.Reset:

                recycler.Clear();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Removes every column, including hidden virtual ones; the recycler cache and menus are not
    /// touched.
    /// </summary>
    public void ClearColumns()
    {
        Grid.Columns.Clear();
    }


    private void Grid_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
        Grid.UpdateGroupSummary();
        Grid.UpdateTotalSummary();
    }

    /// <summary>
    /// Adds a top-level context menu button with no extra configuration.
    /// </summary>
    public void AddRowCellMenuButton(string groupName, string buttonName, string iconUri, IWeakEventListener iWeakEventListener)
    {

        AddRowCellMenuButton(groupName, buttonName, iconUri, iWeakEventListener, (a) =>
        {
            return;
        });
    }

    /// <summary>
    /// The button goes on the row-cell context menu and is recorded under groupName, which acts as
    /// the button's key here.
    /// </summary>
    public void AddRowCellMenuButton(string groupName, string buttonName, string iconUri, IWeakEventListener iWeakEventListener, Action<BarButtonItem> barButtonItemAction)
    {

        BarButtonItem barButtonItem = MakeBarButtonItem(groupName, buttonName, iconUri, iWeakEventListener, barButtonItemAction);

        Grid.View.RowCellMenuCustomizations.Add(barButtonItem);
        _barButtonItems.Add(groupName, barButtonItem);

    }

    /// <summary>
    /// Adds a submenu button with no extra configuration.
    /// </summary>
    public void AddSubMenuButton(string groupKey, string buttonKey, string buttonName, string iconUri, IWeakEventListener iWeakEventListener)
    {
        AddSubMenuButton(groupKey, buttonKey, buttonName, iconUri, iWeakEventListener, (a) =>
        {
        });
    }

    /// <summary>
    /// Does nothing when no submenu with groupKey was created by AddSubMenu, so AddSubMenu must be
    /// called first.
    /// </summary>
    public void AddSubMenuButton(string groupKey, string buttonKey, string buttonName, string iconUri, IWeakEventListener iWeakEventListener, Action<BarButtonItem> barButtonItemAction)
    {

        BarSubItem barSubItem;
        if (_barSubItems.TryGetValue(groupKey, out barSubItem))
        {
            BarButtonItem barButtonItem = MakeBarButtonItem(buttonKey, buttonName, iconUri, iWeakEventListener, barButtonItemAction);
            barSubItem.ItemLinks.Add(barButtonItem);

            _barButtonItems.Add(buttonKey, barButtonItem);
        }

    }

    /// <summary>
    /// The configuration action runs before Name, Content and Glyph are assigned, so those three
    /// always end up as the arguments here, whatever the action sets.
    /// </summary>
    static BarButtonItem MakeBarButtonItem(string buttonKey, string buttonName, string iconUri, IWeakEventListener iWeakEventListener, Action<BarButtonItem> barButtonItemAction)
    {
        var imageSourceConverter = new System.Windows.Media.ImageSourceConverter();

        var barButtonItem = new BarButtonItem();
        barButtonItemAction.Invoke(barButtonItem);
        barButtonItem.Name = buttonKey;
        barButtonItem.Content = buttonName;
        barButtonItem.Glyph = (System.Windows.Media.ImageSource)imageSourceConverter.ConvertFromString(@"pack://application:,,,/" + iconUri);

        // The listener is attached through a weak event manager for the button's click, so the
        // listener is notified without the button holding a strong reference in the ordinary event
        // sense.
        WeakEventManagerBase<BarButtonClickListener, BarButtonItem>.AddListener(barButtonItem, iWeakEventListener);

        return barButtonItem;
    }

    /// <summary>
    /// Creates a named submenu on the row-cell context menu that AddSubMenuButton can later fill. A
    /// repeated groupKey throws from Dictionary.Add.
    /// </summary>
    public void AddSubMenu(string groupKey, string groupName, string iconUri)
    {

        var imageSourceConverter = new System.Windows.Media.ImageSourceConverter();

        BarSubItem barSubItem = new BarSubItem();
        barSubItem.Name = groupKey;
        barSubItem.Content = groupName;
        barSubItem.Glyph = (System.Windows.Media.ImageSource)imageSourceConverter.ConvertFromString(@"pack://application:,,,/" + iconUri);

        Grid.View.RowCellMenuCustomizations.Add(barSubItem);

        _barSubItems.Add(groupKey, barSubItem);
    }

    /// <summary>
    /// Two-way bound to the grid's SelectedItem in the constructor, so grid clicks update it and
    /// setting it moves the grid selection.
    /// </summary>
    public T SelectedItem
    {
        get => _selectedItem;
        // The box is built from SelectedItem before SetProperty runs, so it holds the previous
        // selection.
        set => SetProperty(ref _selectedItem, value, new Func<string>(Get_SelectedItem), new SelectedItemBox<T>(SelectedItem));
    }

    T _selectedItem;
    /// <summary>
    /// Resolves the property name from the expression and forwards to the string overload.
    /// </summary>
    public void AddTotalSummary(Expression<Func<T, object>> fieldNameExpression, DevExpress.Data.SummaryItemType summaryType, string formatString)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddTotalSummary(fieldName, summaryType, formatString);
    }
    /// <summary>
    /// Adds a footer summary for one field. Only Average, Count and Sum are accepted; any other
    /// type throws InvalidEnumException.
    /// </summary>
    public void AddTotalSummary(string fieldName, DevExpress.Data.SummaryItemType summaryType, string formatString)
    {

        string prefix = string.Empty;
        switch (summaryType)
        {
            case SummaryItemType.Average:
                prefix = "Average ";
                break;
            case SummaryItemType.Count:
                prefix = ResourceStrings.GetMessage(-467589902);
                break;
            case SummaryItemType.Sum:
                prefix = "Total ";
                break;
            default:
                throw new InvalidEnumException(summaryType, ResourceStrings.GetMessage(-467589986));
        }

        // The format string is wrapped in a composite placeholder after the prefix. For example,
        // Sum with "N2" yields "Total {0:N2}", so a sum of 1234.5 displays as "Total 1,234.50".
        GridSummaryItem gridSummaryItem = new GridSummaryItem()
        {
            FieldName = fieldName,
            SummaryType = summaryType,
            DisplayFormat = $"{prefix}{{0:{formatString}}}"
        };
        Grid.TotalSummary.Add(gridSummaryItem);


    }


    /// <summary>
    /// Resolves the first field from the expression and forwards to the string overload.
    /// </summary>
    public void SetRowStyleColor(Expression<Func<T, object>> fieldNameExpression, string filedName, System.Drawing.Color color)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        SetRowStyleColor(fieldName, filedName, color);
    }
    /// <summary>
    /// Replaces the view's whole RowStyle with one parsed from a formatted resource template, so
    /// each call discards the style from a previous call.
    /// </summary>
    public void SetRowStyleColor(string fieldName, string filedName, System.Drawing.Color color)
    {

        ParserContext context = new ParserContext();

        // The color is passed as HTML text; for example, Color.FromArgb(255, 128, 0) becomes
        // "#FF8000".
        string xaml = string.Format(ResourceStrings.GetMessage(-467589960),
                        fieldName, filedName, ColorTranslator.ToHtml(color)
                        );

        // The default WPF namespace, a "logicalParam" prefix for System types in mscorlib and the
        // "x" XAML namespace are registered, so the template can use them without declaring them
        // itself.
        context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
        context.XmlnsDictionary.Add("logicalParam", "clr-namespace:System;assembly=mscorlib");
        context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");

        using (MemoryStream stream = new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xaml)))
        {
            // Load the object tree.
            System.Windows.Style style = (System.Windows.Style)XamlReader.Load(stream, context);
            TableView.RowStyle = style;

        }
    }

    #region CellTemplates

    /// <summary>
    /// Parses UTF-8 XAML with the given namespace context. The cast throws when the root object is
    /// not a TResult.
    /// </summary>
    static TResult LoadXaml<TResult>(string xaml, ParserContext context)
    {
        using (MemoryStream stream = new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xaml)))
        {
            // Load the object tree.
            return (TResult)XamlReader.Load(stream, context);
        }
    }

    /// <summary>
    /// Base context that only maps the default WPF presentation namespace; the other helpers add
    /// their own prefixes on top of it.
    /// </summary>
    static ParserContext CreatePresentationContext()
    {
        ParserContext context = new ParserContext();
        context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
        return context;
    }

    /// <summary>
    /// Maps the given prefix to the CLR namespace of controlType, so the template can name that
    /// control with the prefix.
    /// </summary>
    static DataTemplate LoadDisplayTemplate(string namespacePrefix, Type controlType, string xaml)
    {
        ParserContext context = CreatePresentationContext();
        context.XmlnsDictionary.Add(namespacePrefix, TypeNames.GetXmlNamespace(controlType));
        return LoadXaml<DataTemplate>(xaml, context);
    }

    /// <summary>
    /// Print styles get the control's namespace under a resource-string prefix plus three more
    /// prefix mappings from resource strings.
    /// </summary>
    static Style LoadPrintStyle(Type controlType, string xaml)
    {
        ParserContext context = CreatePresentationContext();
        context.XmlnsDictionary.Add(ResourceStrings.GetMessage(-467592757), TypeNames.GetXmlNamespace(controlType));
        context.XmlnsDictionary.Add(ResourceStrings.GetMessage(-467592750), ResourceStrings.GetMessage(-467592728));
        context.XmlnsDictionary.Add(ResourceStrings.GetMessage(-467592811), ResourceStrings.GetMessage(-467592797));
        context.XmlnsDictionary.Add(ResourceStrings.GetMessage(-467592849), ResourceStrings.GetMessage(-467592838));
        return LoadXaml<Style>(xaml, context);
    }

    /// <summary>
    /// Context for column styles that need the "x" and "logicalParam" prefixes and a prefix for the
    /// namespace containing ObjectToTypeStringConverter.
    /// </summary>
    static ParserContext CreateConverterContext()
    {
        ParserContext context = CreatePresentationContext();
        context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");
        context.XmlnsDictionary.Add(ResourceStrings.GetMessage(-467592750), ResourceStrings.GetMessage(-467592728));
        context.XmlnsDictionary.Add(ResourceStrings.GetMessage(-467592811), ResourceStrings.GetMessage(-467592797));
        context.XmlnsDictionary.Add("logicalParam", "clr-namespace:System;assembly=mscorlib");
        context.XmlnsDictionary.Add(ResourceStrings.GetMessage(-467592849), ResourceStrings.GetMessage(-467592838));
        context.XmlnsDictionary.Add(ResourceStrings.GetMessage(-467596713), TypeNames.GetXmlNamespace(typeof(ObjectToTypeStringConverter)));
        return context;
    }

    /// <summary>
    /// Template for label-like cells; the format arguments are the control's type name, the
    /// dependency property to bind and the field path.
    /// </summary>
    static DataTemplate GetLabelDisplayTemplate(Type controlType, string propertyName, string fieldName)
    {
        string xaml = string.Format(ResourceStrings.GetMessage(-467592449), controlType.Name, propertyName, fieldName);
        return LoadDisplayTemplate(ResourceStrings.GetMessage(-467592662), controlType, xaml);
    }

    /// <summary>
    /// Builds the binding text for a control's background brush from the hidden column's element.
    /// For example, field "Price" gives the path "__virtual__Price." followed by the element's
    /// brush property name. The result is empty when totalSummary is false, which matches column
    /// adders that create the hidden column only when it is true.
    /// </summary>
    static string GetFlashBinding(string brushPropertyName, string fieldName, bool totalSummary)
    {
        string flashPath = GetRecycledFieldName(fieldName) + "." + ValueFlashElement.BackgroundBrushProperty.Name;
        string flashBinding = string.Format(ResourceStrings.GetMessage(-467592903), brushPropertyName, flashPath);
        return totalSummary ? flashBinding : string.Empty;
    }

    /// <summary>
    /// Template for value cells with an optional flashing background; the fourth format argument is
    /// empty when totalSummary is false.
    /// </summary>
    static DataTemplate GetFlashingDisplayTemplate(Type controlType, string valuePropertyName, string brushPropertyName, string fieldName, bool totalSummary)
    {
        string xaml = string.Format(ResourceStrings.GetMessage(-467591469),
                        controlType.Name, valuePropertyName, fieldName, GetFlashBinding(brushPropertyName, fieldName, totalSummary));
        return LoadDisplayTemplate(ResourceStrings.GetMessage(-467592662), controlType, xaml);
    }

    /// <summary>
    /// Print style for an editor control; the format arguments are its type name, value property,
    /// style property and field path.
    /// </summary>
    static Style GetEditorPrintStyle(Type controlType, string valuePropertyName, string stylePropertyName, string fieldName)
    {
        string xaml = string.Format(ResourceStrings.GetMessage(-467591678), controlType.Name, valuePropertyName, stylePropertyName, fieldName);
        return LoadPrintStyle(controlType, xaml);
    }

    /// <summary>
    /// Cells display through EnumTextBlock bound on its EnumValue property.
    /// </summary>
    static DataTemplate GetGridCellDisplayTemplate_Editor(string fieldName)
    {
        return GetLabelDisplayTemplate(typeof(EnumTextBlock), EnumTextBlock.EnumValueProperty.Name, fieldName);
    }

    static Style GetGridCellPrintStyle_Editor(string fieldName)
    {
        Type t = typeof(DisplayEnumValueTextEditControl);
        string s_p1 = DisplayEnumValueTextEditControl.EnumValueProperty.Name;

        string xaml = string.Format(ResourceStrings.GetMessage(-467592668), t.Name, s_p1, fieldName);
        return LoadPrintStyle(t, xaml);
    }

    /// <summary>
    /// Display through AbbreviatedDoubleTextBox bound on its nullable double value, with the flash
    /// brush when totalSummary is set.
    /// </summary>
    static DataTemplate GetGridCellDisplayTemplate_Double(string fieldName, bool totalSummary)
    {
        return GetFlashingDisplayTemplate(typeof(AbbreviatedDoubleTextBox),
            AbbreviatedDoubleTextBox.NullableDoubleValueProperty.Name, AbbreviatedDoubleTextBox.BackgroundBrushProperty.Name, fieldName, totalSummary);
    }

    static Style GetGridCellPrintStyle_Double(string fieldName)
    {
        return GetEditorPrintStyle(typeof(RawQuoteEditControl),
            RawQuoteEditControl.NullableDoubleValueProperty.Name, RawQuoteEditControl.TextEditStyleProperty.Name, fieldName);
    }

    /// <summary>
    /// The brush property name is taken from AbbreviatedDoubleTextBox while the control is
    /// AbbreviatedLongTextBox; only the name text goes into the XAML.
    /// </summary>
    static DataTemplate GetGridCellDisplayTemplate_Long(string fieldName, bool totalSummary)
    {
        return GetFlashingDisplayTemplate(typeof(AbbreviatedLongTextBox),
            AbbreviatedLongTextBox.NullableLongValueProperty.Name, AbbreviatedDoubleTextBox.BackgroundBrushProperty.Name, fieldName, totalSummary);
    }

    static Style GetGridCellPrintStyle_Long(string fieldName)
    {
        return GetEditorPrintStyle(typeof(AbbreviatedNumberTextEdit),
            AbbreviatedNumberTextEdit.NullableLongValueProperty.Name, AbbreviatedNumberTextEdit.TextEditStyleProperty.Name, fieldName);
    }

    static DataTemplate GetGridCellDisplayTemplate_Integer(string fieldName, bool totalSummary)
    {
        return GetFlashingDisplayTemplate(typeof(IntegerLabel),
            IntegerLabel.IntegerValueProperty.Name, IntegerLabel.BackgroundBrushProperty.Name, fieldName, totalSummary);
    }

    static Style GetGridCellPrintStyle_Integer(string fieldName)
    {
        return GetEditorPrintStyle(typeof(TextEditWindow),
            TextEditWindow.IntegerValueProperty.Name, TextEditWindow.TextEditStyleProperty.Name, fieldName);
    }

    /// <summary>
    /// Display through AlignedTextControl bound on its decimal value, with the flash brush when
    /// totalSummary is set.
    /// </summary>
    static DataTemplate GetGridCellDisplayTemplate_Aligned(string fieldName, bool totalSummary)
    {
        return GetFlashingDisplayTemplate(typeof(AlignedTextControl),
            AlignedTextControl.DecimalValueProperty.Name, AlignedTextControl.BackgroundBrushProperty.Name, fieldName, totalSummary);
    }

    static Style GetGridCellPrintStyle_Aligned(string fieldName)
    {
        return GetEditorPrintStyle(typeof(DecimalTextControl),
            DecimalTextControl.DecimalValueProperty.Name, DecimalTextControl.TextEditStyleProperty.Name, fieldName);
    }

    /// <summary>
    /// Html cells use their own resource template and namespace prefix instead of the shared label
    /// or flashing forms.
    /// </summary>
    static DataTemplate GetGridCellDisplayTemplate_Html(string fieldName)
    {
        Type t = typeof(HtmlTextBlock);
        string xaml = string.Format(ResourceStrings.GetMessage(-467592149), t.Name, HtmlTextBlock.HtmlProperty.Name, fieldName);
        return LoadDisplayTemplate(ResourceStrings.GetMessage(-467591848), t, xaml);
    }

    static Style GetGridCellPrintStyle_Html(string fieldName)
    {
        Type t = typeof(HtmlTextEditControl);
        string xaml = string.Format(ResourceStrings.GetMessage(-467591828), t.Name, HtmlTextEditControl.HtmlProperty.Name, fieldName);
        return LoadPrintStyle(t, xaml);
    }

    static DataTemplate GetGridCellDisplayTemplate_Market(string fieldName)
    {
        return GetLabelDisplayTemplate(typeof(MarketLabel), MarketLabel.MarketProperty.Name, fieldName);
    }

    static Style GetGridCellPrintStyle_Market(string fieldName)
    {
        return GetEditorPrintStyle(typeof(PrintableEditor),
            PrintableEditor.MarketProperty.Name, PrintableEditor.TextEditStyleProperty.Name, fieldName);
    }

    /// <summary>
    /// Ticker cells use their own template and namespace prefix with TickerHyperlinkView bound on
    /// TickerBase.
    /// </summary>
    static DataTemplate GetGridCellDisplayTemplate_Ticker(string fieldName)
    {
        Type t = typeof(TickerHyperlinkView);
        string xaml = string.Format(ResourceStrings.GetMessage(-467594316), t.Name, TickerHyperlinkView.TickerBaseProperty.Name, fieldName);
        return LoadDisplayTemplate(ResourceStrings.GetMessage(-467595035), t, xaml);
    }

    static Style GetGridCellPrintStyle_Ticker(string fieldName)
    {
        return GetEditorPrintStyle(typeof(TickerTextEditor),
            TickerTextEditor.TickerBaseProperty.Name, TickerTextEditor.TextEditStyleProperty.Name, fieldName);
    }

    static DataTemplate GetGridCellDisplayTemplate_Account(string fieldName)
    {
        return GetLabelDisplayTemplate(typeof(AccountLabel), AccountLabel.AccountProperty.Name, fieldName);
    }

    static Style GetGridCellPrintStyle_Account(string fieldName)
    {
        return GetEditorPrintStyle(typeof(AccountSettingsView),
            AccountSettingsView.AccountProperty.Name, AccountSettingsView.TextEditStyleProperty.Name, fieldName);
    }

    /// <summary>
    /// Money cells use a dedicated template that also sets the label's text alignment, with the
    /// flash binding inserted as the last format argument.
    /// </summary>
    static DataTemplate GetGridCellDisplayTemplate_Money(string fieldName, bool totalSummary)
    {
        Type t = typeof(MoneyLabel);
        string flashBinding = GetFlashBinding(MoneyLabel.BackgroundBrushProperty.Name, fieldName, totalSummary);
        string xaml = string.Format(ResourceStrings.GetMessage(-467595127),
                        t.Name, MoneyLabel.MoneyProperty.Name, fieldName, MoneyLabel.TextAlignmentProperty.Name, flashBinding);
        return LoadDisplayTemplate(ResourceStrings.GetMessage(-467592662), t, xaml);
    }

    static Style GetGridCellPrintStyle_Money(string fieldName)
    {
        return GetEditorPrintStyle(typeof(MoneyControl),
            MoneyControl.MoneyProperty.Name, MoneyControl.TextEditStyleProperty.Name, fieldName);
    }

    static DataTemplate GetGridCellDisplayTemplate_Percent(string fieldName, bool totalSummary)
    {
        return GetFlashingDisplayTemplate(typeof(PercentBarView),
            PercentBarView.ValueProperty.Name, PercentBarView.BackgroundBrushProperty.Name, fieldName, totalSummary);
    }

    static Style GetGridCellPrintStyle_Percent(string fieldName)
    {
        return GetEditorPrintStyle(typeof(PercentTextEdit),
            PercentTextEdit.ValueProperty.Name, PercentTextEdit.TextEditStyleProperty.Name, fieldName);
    }

    /// <summary>
    /// Converter cells need only the default namespace for the template; the matching column style
    /// uses the wider converter context.
    /// </summary>
    static DataTemplate GetGridCellDisplayTemplate_Converter(string fieldName)
    {
        string xaml = string.Format(ResourceStrings.GetMessage(-467595230), fieldName);
        return LoadXaml<DataTemplate>(xaml, CreatePresentationContext());
    }

    static Style GetGridColumnStyle_Converter(string fieldName)
    {
        string xaml = string.Format(ResourceStrings.GetMessage(-467594919), fieldName);
        return LoadXaml<Style>(xaml, CreateConverterContext());
    }

    /// <summary>
    /// The format string is inserted into the template text, so it must not break the XAML it is
    /// placed in.
    /// </summary>
    static DataTemplate GetGridCellDisplayTemplate_Type(string fieldName, string formatString)
    {
        string xaml = string.Format(ResourceStrings.GetMessage(-467596680), fieldName, formatString);
        return LoadXaml<DataTemplate>(xaml, CreatePresentationContext());
    }

    static Style GetGridColumnStyle_Type(string fieldName, string formatString)
    {
        string xaml = string.Format(ResourceStrings.GetMessage(-467596354), fieldName, formatString);
        return LoadXaml<Style>(xaml, CreateConverterContext());
    }

    static DataTemplate GetGridCellDisplayTemplate_Plain(string fieldName)
    {
        string xaml = string.Format(ResourceStrings.GetMessage(-467596184), fieldName);
        return LoadXaml<DataTemplate>(xaml, CreatePresentationContext());
    }

    /// <summary>
    /// Header style filled with the color's text form, which for a WPF color is "#AARRGGBB"; for
    /// example, Colors.Red gives "#FFFF0000".
    /// </summary>
    static Style GetGridHeader(System.Windows.Media.Color color)
    {
        ParserContext context = new ParserContext();

        string xaml = string.Format(ResourceStrings.GetMessage(-467595893),
            color.ToString()
                        );

        context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");

        using (MemoryStream stream = new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xaml)))
        {
            // Load the object tree.
            System.Windows.Style style = (System.Windows.Style)XamlReader.Load(stream, context);
            return style;

        }
    }
    #endregion

    #region AddColumn

    /// <summary>
    /// Resolves the account path from the expression and forwards to the string overload.
    /// </summary>
    public void AddAccountColumn(Expression<Func<T, Account>> accountExpression, string caption, Action<ColumnOptions> hmm)
    {
        string accountPath = ReflectionExtensions.GetPropertyName(accountExpression);
        AddAccountColumn(accountPath, caption, hmm);
    }

    /// <summary>
    /// The Binding reads the account's Name, so sorting and filtering use that text. For example,
    /// path "Holder" binds "Holder.Name", while the templates are built from the path "Holder"
    /// itself.
    /// </summary>
    public void AddAccountColumn(string accountPath, string caption, Action<ColumnOptions> hmm)
    {
        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(accountPath + "." + ReflectionExtensions.GetMemberName<Account>(a => a.Name)),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Account(accountPath),
            PrintCellStyle = GetGridCellPrintStyle_Account(accountPath),
            AllowEditing = DefaultBoolean.False,
        };
        AddColumn(gridColumn, hmm);
    }


    public void AddMarketColumn(Expression<Func<T, Market>> patternPath, string caption, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(patternPath);
        AddMarketColumn(fieldName, caption, hmm);
    }

    /// <summary>
    /// Same form as the account column: the Binding reads the market's Name and the templates
    /// receive the market path.
    /// </summary>
    public void AddMarketColumn(string fieldName, string caption, Action<ColumnOptions> hmm)
    {
        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName + "." + ReflectionExtensions.GetMemberName<Market>(a => a.Name)),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Market(fieldName),
            PrintCellStyle = GetGridCellPrintStyle_Market(fieldName),
            AllowEditing = DefaultBoolean.False,
        };
        AddColumn(gridColumn, hmm);
    }

    public void AddTickerColumn(Expression<Func<T, TickerBase>> patternPath, string caption, Action<ColumnOptions> hmm)
    {

        string fieldName = ReflectionExtensions.GetPropertyName(patternPath);
        AddTickerColumn(fieldName, caption, hmm);
    }

    /// <summary>
    /// The Binding reads the ticker's Symbol, while the templates receive the ticker path itself.
    /// </summary>
    public void AddTickerColumn(string fieldName, string caption, Action<ColumnOptions> hmm)
    {
        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName + "." + ReflectionExtensions.GetMemberName<TickerBase>(a => a.Symbol)),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Ticker(fieldName),
            PrintCellStyle = GetGridCellPrintStyle_Ticker(fieldName),
            AllowEditing = DefaultBoolean.False,
        };
        AddColumn(gridColumn, hmm);
    }

    public void AddMoneyColumn(Expression<Func<T, Money>> fieldNameExpression, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddMoneyColumn(fieldName, caption, totalSummary, hmm);
    }

    /// <summary>
    /// The Binding reads the Money's Value; with totalSummary the templates also get the flash
    /// binding and a hidden virtual column is added.
    /// </summary>
    public void AddMoneyColumn(string fieldName, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName + "." + ReflectionExtensions.GetMemberName<Money>(a => a.Value)),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Money(fieldName, totalSummary),
            PrintCellStyle = GetGridCellPrintStyle_Money(fieldName),
            AllowEditing = DefaultBoolean.False,

        };

        // The hidden column must exist for the flash binding path in the template to resolve. It
        // is added before the visible column.
        if (totalSummary)
        {
            SetVirtualColumn(fieldName);
        }
        AddColumn(gridColumn, hmm);
    }

    public void AddObjectColumn(Expression<Func<T, object>> fieldNameExpression, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddObjectColumn(fieldName, caption, totalSummary, hmm);
    }

    /// <summary>
    /// Builds a column for any field using the PercentBarView display and PercentTextEdit print
    /// style.
    /// </summary>
    public void AddObjectColumn(string fieldName, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Percent(fieldName, totalSummary),
            PrintCellStyle = GetGridCellPrintStyle_Percent(fieldName),
            AllowEditing = DefaultBoolean.False,
        };

        if (totalSummary)
        {
            SetVirtualColumn(fieldName);
        }
        AddColumn(gridColumn, hmm);
    }

    public void AddBoolColumnA(Expression<Func<T, object>> fieldNameExpression, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddBoolColumnA(fieldName, caption, totalSummary, hmm);
    }

    /// <summary>
    /// Builds a column using the AbbreviatedDoubleTextBox display and RawQuoteEditControl print
    /// style.
    /// </summary>
    public void AddBoolColumnA(string fieldName, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Double(fieldName, totalSummary),
            PrintCellStyle = GetGridCellPrintStyle_Double(fieldName),
            AllowEditing = DefaultBoolean.False,
        };

        if (totalSummary)
        {
            SetVirtualColumn(fieldName);
        }
        AddColumn(gridColumn, hmm);
    }

    public void AddBoolColumnB(Expression<Func<T, object>> fieldNameExpression, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddBoolColumnB(fieldName, caption, totalSummary, hmm);
    }

    /// <summary>
    /// Builds a column using the AbbreviatedLongTextBox display and AbbreviatedNumberTextEdit print
    /// style.
    /// </summary>
    public void AddBoolColumnB(string fieldName, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Long(fieldName, totalSummary),
            PrintCellStyle = GetGridCellPrintStyle_Long(fieldName),
            AllowEditing = DefaultBoolean.False,
        };

        if (totalSummary)
        {
            SetVirtualColumn(fieldName);
        }
        AddColumn(gridColumn, hmm);
    }

    public void AddLinkColumn(Expression<Func<T, object>> fieldNameExpression, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddLinkColumn(fieldName, caption, totalSummary, hmm);
    }

    /// <summary>
    /// Builds a column using the IntegerLabel display and TextEditWindow print style.
    /// </summary>
    public void AddLinkColumn(string fieldName, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Integer(fieldName, totalSummary),
            PrintCellStyle = GetGridCellPrintStyle_Integer(fieldName),
            AllowEditing = DefaultBoolean.False,
        };

        if (totalSummary)
        {
            SetVirtualColumn(fieldName);
        }
        AddColumn(gridColumn, hmm);
    }

    public void AddCheckColumn(Expression<Func<T, object>> fieldNameExpression, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddCheckColumn(fieldName, caption, totalSummary, hmm);
    }

    /// <summary>
    /// Builds a column using the AlignedTextControl display and DecimalTextControl print style.
    /// </summary>
    public void AddCheckColumn(string fieldName, string caption, bool totalSummary, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Aligned(fieldName, totalSummary),
            PrintCellStyle = GetGridCellPrintStyle_Aligned(fieldName),
            AllowEditing = DefaultBoolean.False,
        };

        if (totalSummary)
        {
            SetVirtualColumn(fieldName);
        }
        AddColumn(gridColumn, hmm);
    }

    public void AddEnumColumn(Expression<Func<T, object>> fieldNameExpression, string caption, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddEnumColumn(fieldName, caption, hmm);
    }

    /// <summary>
    /// Enum columns also turn on grouping and sorting before any options are applied.
    /// </summary>
    public void AddEnumColumn(string fieldName, string caption, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Editor(fieldName),
            PrintCellStyle = GetGridCellPrintStyle_Editor(fieldName),
            AllowEditing = DefaultBoolean.False,
            AllowGrouping = DefaultBoolean.True,
            AllowSorting = DefaultBoolean.True,
        };

        AddColumn(gridColumn, hmm);
    }

    public void AddHtmlColumn(Expression<Func<T, string>> fieldNameExpression, string caption, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddHtmlColumn(fieldName, caption, hmm);
    }
    public void AddHtmlColumn(string fieldName, string caption, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Html(fieldName),
            PrintCellStyle = GetGridCellPrintStyle_Html(fieldName),
            AllowEditing = DefaultBoolean.False,
        };

        AddColumn(gridColumn, hmm);
    }

    public void AddConverterColumn(Expression<Func<T, object>> fieldNameExpression, string caption, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddConverterColumn(fieldName, caption, hmm);
    }

    /// <summary>
    /// Sets a column Style as well as the cell template, and has no print style.
    /// </summary>
    public void AddConverterColumn(string fieldName, string caption, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            Style = GetGridColumnStyle_Converter(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Converter(fieldName),
            AllowEditing = DefaultBoolean.False,
        };

        AddColumn(gridColumn, hmm);
    }

    public void AddTypeColumn(Expression<Func<T, object>> fieldNameExpression, string caption, string formatString, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddTypeColumn(fieldName, caption, formatString, hmm);
    }

    /// <summary>
    /// The same format string is passed into both the cell template and the column style.
    /// </summary>
    public void AddTypeColumn(string fieldName, string caption, string formatString, Action<ColumnOptions> hmm)
    {
        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Type(fieldName, formatString),
            Style = GetGridColumnStyle_Type(fieldName, formatString),
            AllowEditing = DefaultBoolean.False,
        };

        AddColumn(gridColumn, hmm);
    }

    public void AddPlainColumn(Expression<Func<T, object>> fieldNameExpression, string caption, Action<ColumnOptions> hmm)
    {
        string fieldName = ReflectionExtensions.GetPropertyName(fieldNameExpression);
        AddPlainColumn(fieldName, caption, hmm);
    }

    /// <summary>
    /// A plain column has only a display template and no print style or column style.
    /// </summary>
    public void AddPlainColumn(string fieldName, string caption, Action<ColumnOptions> hmm)
    {

        var gridColumn = new GridColumn()
        {
            Header = caption,
            Binding = new Binding(fieldName),
            CellDisplayTemplate = GetGridCellDisplayTemplate_Plain(fieldName),
            AllowEditing = DefaultBoolean.False,
        };
        AddColumn(gridColumn, hmm);
    }
    #endregion

    #region hide implemetation


    /// <summary>
    /// Adds the hidden unbound column for one field. The mangled field name marks it for the
    /// unbound handler, and the Tag keeps the real path to bind. Being hidden and off the column
    /// chooser keeps it out of the user's view while its cells still serve the flash templates.
    /// </summary>
    private void SetVirtualColumn(string fieldName)
    {
        GridColumn column_reports = new GridColumn
        {
            FieldName = GetRecycledFieldName(fieldName),
            Tag = fieldName,
            UnboundType = DevExpress.Data.UnboundColumnType.Object,
            Visible = false,
            ShowInColumnChooser = false,
        };

        AddColumn(column_reports);
    }

    /// <summary>
    /// Applies caller options, then adds the column; with null options the column keeps the
    /// settings given by the caller.
    /// </summary>
    private void AddColumn(GridColumn column, Action<ColumnOptions> hmm)
    {
        if (hmm != null)
        {
            ColumnOptions dc = new ColumnOptions();
            hmm.Invoke(dc);


            // Visibility, pinning, header style and chooser presence are always overwritten once
            // options are given.
            column.Visible = dc.IsVisibled();
            column.Fixed = dc.IsFixed() ? FixedStyle.Left : FixedStyle.None;
            column.HeaderStyle = GetGridHeader(dc.GetHeaderColor());
            column.ShowInColumnChooser = dc.IsActive();
            // Options can only turn editing off, never on.
            if (!dc.IsShowEditor() || dc.IsReadOnly())
            {
                column.AllowEditing = DefaultBoolean.False;
            }
            // Sorting changes only when the option holds a value; otherwise the column keeps its
            // current setting.
            if (dc.GetAllowSorting().HasValue)
            {
                column.AllowSorting = dc.GetAllowSorting().Value ? DefaultBoolean.True : DefaultBoolean.False;
            }
            if (dc.IsGroupable())
            {
                column.AllowGrouping = DefaultBoolean.True;
            }
            // Ascending sort is applied to the source's default collection view, and only when a
            // source is already set, so SetItemsSource must come before the column for this to
            // take effect.
            if (dc.IsSortAscending() && Grid.ItemsSource != null)
            {
                CollectionViewSource.GetDefaultView(Grid.ItemsSource).SortDescriptions.Add(
                    new System.ComponentModel.SortDescription(column.FieldName, System.ComponentModel.ListSortDirection.Ascending));
            }

        }

        AddColumn(column);
    }

    /// <summary>
    /// Adds the column as is; used for hidden virtual columns and after options are applied.
    /// </summary>
    private void AddColumn(GridColumn column)
    {
        Grid.Columns.Add(column);
    }

    #endregion


    private string Get_SelectedItem()
    {

        string boolValue = this.Get<T>(() => SelectedItem);

        return boolValue;
    }
}
