/// <summary>
/// Collects trade filter criteria grouped by kind and mirrors two of them in separate fields: a
/// TradeStatus entry sets the filter mode and a DataRange entry becomes the selected item. Criteria
/// pass through AddItem, whether they come from the constructor, AddItems or a copy. AddItem keeps
/// a single entry for some kinds and lets other kinds accumulate. GetSettings builds a new filter
/// with the same mode and entries.
/// </summary>
public sealed class PortfolioFilter:IFilterSource
{
    public PortfolioFilter(params TradeFilterCriteria[] instruments)
    {
        groupedItems = new PropertyDependencyTree<TradeFilterCriteria.FilterKind, TradeFilterCriteria>();
        // The mode starts as All and changes only when a TradeStatus entry is added.
        SetTradeFilterMode(PortfolioManager.BusinessModel.TradeFilterModeType.All);

        foreach (TradeFilterCriteria instrument in instruments)
        {
            AddItem(instrument);
        }
    }

    private PortfolioManager.BusinessModel.TradeFilterModeType tradeStatusFilter;

    public PortfolioManager.BusinessModel.TradeFilterModeType GetFilterMode()
    {
        return tradeStatusFilter;
    }

    private void SetTradeFilterMode(PortfolioManager.BusinessModel.TradeFilterModeType value)
    {
        tradeStatusFilter = value;
    }

    private TradeFilterCriteria dataRangeFilter;

    public TradeFilterCriteria GetSelectedItem()
    {
        return dataRangeFilter;
    }

    private void SetDataRangeFilter(TradeFilterCriteria value)
    {
        dataRangeFilter = value;
    }

    private readonly PropertyDependencyTree<TradeFilterCriteria.FilterKind, TradeFilterCriteria> groupedItems;

    public System.Collections.Generic.IEnumerable<TradeFilterCriteria> GetItems()
    {
        // Flattens the groups into one sequence, in the order the grouped dictionary yields its
        // values.
        return System.Linq.Enumerable.SelectMany<System.Collections.Generic.IReadOnlyCollection<TradeFilterCriteria>, TradeFilterCriteria>(GetGroupedItems().Values, p => p);
    }

    public System.Collections.Generic.IReadOnlyDictionary<TradeFilterCriteria.FilterKind, System.Collections.Generic.IReadOnlyCollection<TradeFilterCriteria>> GetGroupedItems()
    {
        return groupedItems;
    }

    public bool ContainsKind(TradeFilterCriteria.FilterKind tradeType)
    {
        return groupedItems.ContainsKey(tradeType);
    }

    public void ClearItems()
    {
        // Only the groups are emptied; the mode and selected item keep their last values.
        groupedItems.Clear();
    }

    public void AddItems(System.Collections.Generic.IEnumerable<TradeFilterCriteria> instruments)
    {
        foreach (var instrument in instruments)
        {
            AddItem(instrument);
        }
    }

    public void AddItem(TradeFilterCriteria instrument)
    {
        // A TradeStatus entry copies its mode here before it is stored below.
        if (instrument.GetKind() == TradeFilterCriteria.FilterKind.TradeStatus)
        {
            SetTradeFilterMode(instrument.GetTradeFilterMode());
        }

        if (instrument.GetKind() == TradeFilterCriteria.FilterKind.DataRange)
        {
            SetDataRangeFilter(instrument);
        }

        // These kinds, including the default kind, hold one entry, which a later entry replaces;
        // entries of every other kind accumulate.
        if (instrument.GetKind() == TradeFilterCriteria.FilterKind.TradeStatus || instrument.GetKind() == default(TradeFilterCriteria.FilterKind) || instrument.GetKind() == TradeFilterCriteria.FilterKind.Position || instrument.GetKind() == TradeFilterCriteria.FilterKind.Instrument || instrument.GetKind() == TradeFilterCriteria.FilterKind.DataRange)
        {
            // Removing the kind first drops whatever group it held, so Add then starts that group
            // with just this entry.
            groupedItems.Remove(instrument.GetKind());
            groupedItems.Add(instrument.GetKind(), instrument);
            return;
        }

        // Entries of other kinds join any entries already grouped under them.
        groupedItems.Add(instrument.GetKind(), instrument);
    }

    public PortfolioFilter GetSettings()
    {
        var copiedManager = new PortfolioFilter(System.Array.Empty<TradeFilterCriteria>());
        // The mode is set first, but if a TradeStatus entry is re-added below, it sets the mode
        // again from that entry.
        copiedManager.SetTradeFilterMode(GetFilterMode());

        // Entries are re-added through AddItem, so the copy rebuilds its single-entry kinds and
        // selected item the same way.
        foreach (var instrument in System.Linq.Enumerable.SelectMany(GetGroupedItems(), p => p.Value))
        {
            copiedManager.AddItem(instrument);
        }

        return copiedManager;
    }
}
