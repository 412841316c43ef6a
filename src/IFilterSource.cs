/*
 * Reports the trade filter mode, the selected criterion, all criteria, the criteria grouped by
 * filter kind, and the filter settings.
 */
using System.Collections.Generic;
using PortfolioManager.BusinessModel;

public interface IFilterSource {
    TradeFilterModeType GetFilterMode();
    TradeFilterCriteria GetSelectedItem();
    IEnumerable<TradeFilterCriteria> GetItems();
    IReadOnlyDictionary<TradeFilterCriteria.FilterKind, IReadOnlyCollection<TradeFilterCriteria>> GetGroupedItems();
    PortfolioFilter GetSettings();
}
