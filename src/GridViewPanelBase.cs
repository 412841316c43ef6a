using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;

/// <summary>
/// Base of the document panels that show business models in a grid (open and closed trades,
/// accounts, dividends, ...). The panel loads its rows on the background queue through
/// CreateLoadTask; each completed load replaces the rows the grid shows, on the panel's
/// dispatcher. The value loaded with the rows (a lookup or a prototype) is for the panel itself.
/// </summary>
public abstract class GridViewPanelBase<TRow, TModel> : AsyncViewModelBase<ListValuePair<TRow, TModel>>
{
    private readonly UserSession userSession;
    private readonly GridBuilder<TRow> grid;
    private readonly ObservableCollection<TRow> rows;

    /// <summary>
    /// The name identifies the panel (for example one custom grid among several); the panel's
    /// caption is given when the panel manager adds it as a document.
    /// </summary>
    protected GridViewPanelBase(DocumentPanelManager panelManager, UserSession userSession, string name)
        : base(panelManager, userSession.BackgroundTaskQueue)
    {
        this.userSession = userSession;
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
