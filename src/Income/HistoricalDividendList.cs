using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    /// <summary>
    /// One ticker's historical dividends as business models, each taken from the business model
    /// cache so that a dividend read twice is the same object.
    /// </summary>
    public sealed class HistoricalDividendList : FilterableBusinessModelList<HistoricalDividend>
    {
        public HistoricalDividendList(IBusinessModelState businessModelState, IEnumerable<HistoricalDividendObject> historicalDividendObjects)
            : base(businessModelState)
        {
            // Materialised once, as AddBusinessModelRange enumerates its argument twice.
            AddBusinessModelRange(historicalDividendObjects.Select(o => businessModelState.BusinessModelCache.GetHistoricalDividend(businessModelState, o)).ToList());
        }
    }
}
