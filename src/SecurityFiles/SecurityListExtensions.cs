using System.Collections.Generic;

namespace PortfolioManager.Extensions
{
    /// <summary>
    /// Sorting of the ticker lists SecurityCatalog loads.
    /// </summary>
    public static class SecurityListExtensions
    {
        /// <summary>
        /// Sorts the tickers by title, in the order their own comparison gives (the symbol).
        /// </summary>
        public static void SortByTitle(this List<ITickerIdentity> tickers)
        {
            tickers.Sort((x, y) => x.CompareTo(y));
        }
    }
}
