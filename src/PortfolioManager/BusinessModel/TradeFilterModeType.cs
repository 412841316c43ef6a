/*
 * Trade filter modes: closed, currently open or initially open trades, or all trades. Each Display
 * attribute supplies the name and description shown for that selectable choice.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.BusinessModel
{
    public enum TradeFilterModeType
    {
        //
        // Selectable
        //

        [Display(Name = "Closed", Description = "Closed trades only")]
        Closed,
        [Display(Name = "Currently Open", Description = "Currently open trades only")]
        CurrentlyOpen,
        [Display(Name = "Initial Open", Description = "Initial open trades only")]
        InitialOpen,
        [Display(Name = "All", Description = "All trades")]
        All
    }
}
