/*
 * Selectable trade expense categories: brokerage, margin and other. Each Display description lists
 * typical charges in that category.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel
{
    public enum TradeExpenseType
    {
        //
        // Selectable
        //

        [Display(Name = "Brokerage", Description = "Brokerage expenses like Brokerage, GST, Tax etc.")]
        Brokerage,
        [Display(Name = "Margin", Description = "Margin expenses like interest etc.")]
        Margin,
        [Display(Name = "Other", Description = "Other expenses.")]
        Other
    }
}
