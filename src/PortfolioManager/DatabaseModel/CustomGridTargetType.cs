/*
 * Record kinds a custom grid can target: trades, Australian dividends, trust distributions, trade
 * expenses and dividends. Each has a Display name and a description.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel
{
    public enum CustomGridTargetType
    {
        [Display(Name = "Trade", Description = "Trade")]
        Trade,
        [Display(Name = "Australian Dividend", Description = "Australian Dividend")]
        AustralianDividend,
        [Display(Name = "Trust Distribution", Description = "Trust Distribution")]
        TrustDistribution,
        [Display(Name = "Trade Expense", Description = "Trade Expense")]
        TradeExpense,
        [Display(Name = "Dividend", Description = "Dividend")]
        Dividend
    }
}
