/*
 * Selectable instrument kinds for a trade: share, share margin, futures and forex. Each has a
 * Display name and a short description.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel
{
    public enum InstrumentType
    {
        //
        // Selectable
        //
        [Display(Name = "Share", Description = "Long Share trade")]
        Share,
        [Display(Name = "Share Margin", Description = "Share Margin trade")]
        ShareMargin,
        [Display(Name = "Futures", Description = "Futures trade")]
        Futures,
        [Display(Name = "Forex", Description = "Foreign Exchange trade")]
        Forex
    }
}
