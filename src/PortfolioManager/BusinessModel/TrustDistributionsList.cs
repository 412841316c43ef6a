/*
 * Builds an income summary of trust distributions for one currency. The session's cash flows are
 * filtered with FilterIncomes(false, DataRange), and each match becomes a TrustDistribution taken
 * from the business model cache.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.Common;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    public class TrustDistributionsList : IncomeSummary<TrustDistribution>
    {
        public TrustDistributionsList(IBusinessModelState businessModelState, CurrencyObject currencyObject)
            : base(businessModelState, currencyObject, ConstructTrustDistributions(businessModelState))
        {
        }

        /// <summary>
        /// Static because it runs inside the base constructor call. The Select is lazy, so the
        /// cache is queried only when the base enumerates the sequence.
        /// </summary>
        private static IEnumerable<TrustDistribution> ConstructTrustDistributions(IBusinessModelState businessModelState)
        {
            return businessModelState.Session.GetCashFlows().FilterIncomes(false, businessModelState.DataRange).Select(a => businessModelState.BusinessModelCache.GetTrustDistribution(businessModelState, a));
        }
    }
}
