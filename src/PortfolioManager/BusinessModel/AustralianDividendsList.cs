using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.BusinessModel
{
    public class AustralianDividendsList : IncomeSummary<AustralianDividend>
    {
        static private IEnumerable<AustralianDividend> GetAustralianDividends(IBusinessModelState state)
        {
            // The query is deferred, so each enumeration queries again and goes through the cache
            // for every row.
            return state.Session.GetQueries().QueryAustralianDividends(false, state.DataRange)
            .Select(ado => state.BusinessModelCache.GetAustralianDividend(state, ado));
        }
    }
}
