/*
 * Selectable ticker kinds, stock, currency pair or futures, each with a Display name and
 * description for choosing it.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.Core
{
    public enum TickerType
    {
        //
        // Selectable
        //

        [Display(Name = "Stock", Description = "Stock")]
        Stock,
        [Display(Name = "Currency Pair", Description = "Currency Pair")]
        CurrencyPair,
        [Display(Name = "Futures", Description = "Futures")]
        Futures
    }
}
