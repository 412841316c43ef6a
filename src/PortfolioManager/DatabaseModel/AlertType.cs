/*
 * Selectable alert kinds: Trade, TradeGroup, Account and TradeGroupUnion. Each carries a Display
 * name and description used when choosing one.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel
{
    public enum AlertType
    {
        //
        // Selectable
        //

        [Display(Name = "Trade", Description = "Trade")]
        Trade,
        [Display(Name = "Trade Group", Description = "Trade Group")]
        TradeGroup,
        [Display(Name = "Account", Description = "Account")]
        Account,
        [Display(Name = "Trade Group Union", Description = "Trade Group Union")]
        TradeGroupUnion
    }
}
