using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Grid;

/// <summary>
/// Base of the document panels that show business models in a grid (open and closed trades,
/// accounts, dividends, ...). The panel loads its rows on the background queue through
/// CreateLoadTask; each completed load replaces the rows the grid shows, on the panel's
/// dispatcher. The value loaded with the rows (a lookup or a prototype) is for the panel itself.
/// </summary>
public abstract class GridViewPanelBase<TRow, TModel> : AsyncViewModelBase<ListValuePair<TRow, TModel>>
{
    private readonly UserSession userSession;
    private readonly string name;
    private readonly GridBuilder<TRow> grid;
    private readonly ObservableCollection<TRow> rows;
    private LayoutModule layoutModule;

    /// <summary>
    /// The name identifies the panel (for example one custom grid among several); the panel's
    /// caption is given when the panel manager adds it as a document.
    /// </summary>
    protected GridViewPanelBase(DocumentPanelManager panelManager, UserSession userSession, string name)
        : base(panelManager, userSession.BackgroundTaskQueue)
    {
        this.userSession = userSession;
        this.name = name;
        grid = new GridBuilder<TRow>();
        rows = new ObservableCollection<TRow>();
        grid.SetItemsSource(rows);
    }

    protected UserSession GetUserSession()
    {
        return userSession;
    }

    protected GridBuilder<TRow> GetGrid()
    {
        return grid;
    }

    /// <summary>
    /// The panel's own bar, named and captioned by the panel's name; the panels' bar items go
    /// here unless they belong to a bar shared by several panels (refresh). The layout bar follows:
    /// the grid's layouts are kept as the user's layouts under the panel's name, and once the grid
    /// is first shown, with its columns, its original is kept and the default layout loaded.
    /// </summary>
    protected void AddPanelBar()
    {
        CreateJob().AddBar(name, name, 0);
        layoutModule = new LayoutModule(GetHost().GetOwnerWindow(), CreateJob(), userSession, LayoutType.BasicGridView, name,
            layoutData => grid.Grid.RestoreLayoutFromStream(new MemoryStream(layoutData)),
            () => { MemoryStream stream = new MemoryStream(); grid.Grid.SaveLayoutToStream(stream); return stream.ToArray(); });
        RoutedEventHandler loaded = null;
        loaded = (sender, e) => { grid.Grid.Loaded -= loaded; layoutModule.SaveOriginalAndLoadDefaultLayout(); };
        grid.Grid.Loaded += loaded;
    }

    /// <summary>
    /// A row action on the panel's bar as well: the same item name, caption and glyph as its row
    /// cell button, so one BarItems lookup by that name finds it. It starts disabled like the row
    /// buttons, until a row is selected.
    /// </summary>
    protected void AddRowActionBarItem(string itemName, string caption, string glyph, IWeakEventListener listener)
    {
        CreateJob().AddButton(name, itemName, caption, name, glyph, listener, item => item.IsEnabled = false);
    }

    /// <summary>
    /// The start and end of the range the panel filters by, under the item names the panels look
    /// up to enable them only while ShowAll is off.
    /// </summary>
    protected void AddDateRangeBarItems(ObservableDateTimeRange dateTimeRange)
    {
        AddDateRangeBarItems(dateTimeRange, ResourceStrings.Lookup(-467572055), ResourceStrings.Lookup(-467572146));
    }

    /// <summary>
    /// The same items under the names a panel looks them up by.
    /// </summary>
    protected void AddDateRangeBarItems(ObservableDateTimeRange dateTimeRange, string startItemName, string endItemName)
    {
        CreateJob().AddDateEdit(name, startItemName, ResourceStrings.Lookup(-467572055), name, null,
            dateTimeRange, range => range.Start, null);
        CreateJob().AddDateEdit(name, endItemName, ResourceStrings.Lookup(-467572146), name, null,
            dateTimeRange, range => range.End, null);
    }

    /// <summary>
    /// A check box on the panel's bar bound to the model's ShowAll switch.
    /// </summary>
    protected void AddShowAllBarItem<T>(T model, System.Linq.Expressions.Expression<Func<T, object>> showAll, string itemName, string caption)
    {
        CreateJob().AddCheckEdit(name, itemName, caption, name, model, showAll);
    }

    /// <summary>
    /// The trade panels' button that picks the saved trade filters applied with the date range;
    /// like the range it is enabled only while ShowAll is off.
    /// </summary>
    protected void AddTradeFilterBarItem(IWeakEventListener listener)
    {
        AddTradeFilterBarItem(listener, ResourceStrings.Lookup(-467572281));
    }

    protected void AddTradeFilterBarItem(IWeakEventListener listener, string itemName)
    {
        CreateJob().AddButton(name, itemName, ResourceStrings.Lookup(-467572281), name,
            ResourceStrings.Lookup(-467572281), listener, null);
    }

    /// <summary>
    /// The reload button on the refresh bar the panels share.
    /// </summary>
    protected void AddRefreshBarItem(IWeakEventListener listener)
    {
        CreateJob().AddBar(ResourceStrings.Lookup(-467571465), ResourceStrings.Lookup(-467571580), 0);
        CreateJob().AddButton(ResourceStrings.Lookup(-467571465), ResourceStrings.Lookup(-467571668), ResourceStrings.Lookup(-467571580),
            ResourceStrings.Lookup(-467571580), ResourceStrings.Lookup(-467572202), listener, null);
    }

    /// <summary>
    /// A failed load (no value) leaves the grid empty rather than showing stale rows.
    /// </summary>
    protected override void OnLoadingCompleted(Optional<ListValuePair<TRow, TModel>> result)
    {
        base.OnLoadingCompleted(result);
        GetHost().GetDispatcher().BeginInvoke(new Action(() =>
        {
            rows.Clear();
            if (result.HasValue())
            {
                foreach (TRow row in result.Value.GetItems())
                {
                    rows.Add(row);
                }
            }
        }), DispatcherPriority.Background);
    }
}
