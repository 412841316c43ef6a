/*
 * Strategies for choosing which open trades a sell closes first, ordered either by trade age or by
 * profit. Each Display attribute gives the label and description used when selecting one.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.Core
{
    public enum CloseTradeAssignmentStrategyType
    {
        [Display(Name = "Newest First", Description = "Sell the newest trades first")]
        NewestFirst,
        [Display(Name = "Oldest First", Description = "Sell the oldest trades first")]
        OldestFirst,
        [Display(Name = "Maximum Profit", Description = "Minimize the profit on each trade")]
        MaximumProfit,
        [Display(Name = "Minimum Profit", Description = "Maximize the profit on each trade")]
        MinimumProfit
    }
}
