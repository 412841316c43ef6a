using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Custom grid whose rows can be found again by a key of their source, so a message about one
/// key (a ticker's new quote) recomputes only that key's rows instead of reloading the grid.
/// </summary>
public abstract class BasicTradeGridViewPanel<TKey, T> : CustomGridPresenter<T>
{
    private readonly Func<T, TKey> keySelector;
    private IReadOnlyDictionary<TKey, IReadOnlyList<RecordView<T>>> recordsByKey;

    protected BasicTradeGridViewPanel(DocumentPanelManager panelManager, UserSession session, TypeSafeObjectID<CustomGridObject> customGridObjectID, Func<T, TKey> keySelector)
        : base(panelManager, session, customGridObjectID)
    {
        this.keySelector = keySelector;
        recordsByKey = new Dictionary<TKey, IReadOnlyList<RecordView<T>>>();
    }

    protected abstract Optional<ListValuePair<CustomGridRow<T>, DividendViewModel>> LoadTrades();

    /// <summary>
    /// Takes the settings a load reads; runs as each load starts, before the rows are asked for.
    /// </summary>
    protected virtual void RefreshWorkingCopy()
    {
    }

    protected override sealed Optional<ListValuePair<CustomGridRow<T>, DividendViewModel>> LoadSourceRecords()
    {
        return LoadTrades();
    }

    protected override void OnLoadingStarted()
    {
        RefreshWorkingCopy();
        base.OnLoadingStarted();
    }

    /// <summary>
    /// The rows of the last load by key; a load that yields nothing leaves none.
    /// </summary>
    protected override void OnLoadingCompleted(Optional<ListValuePair<RecordView<T>, DividendViewModel>> result)
    {
        base.OnLoadingCompleted(result);

        recordsByKey = result.HasValue()
            ? result.Value.GetItems().GroupBy(r => keySelector(r.Source)).ToDictionary(g => g.Key, g => (IReadOnlyList<RecordView<T>>)g.ToList())
            : new Dictionary<TKey, IReadOnlyList<RecordView<T>>>();
    }

    protected IReadOnlyDictionary<TKey, IReadOnlyList<RecordView<T>>> GetRecordsByKey()
    {
        return recordsByKey;
    }

    /// <summary>
    /// Puts recomputed values into a shown row, column by column; a value that does not fit its
    /// column is reported.
    /// </summary>
    protected void UpdateBusinessObject(RecordView<T> record, Result<object>[] values)
    {
        ValidateRow(record, values);
    }
}
