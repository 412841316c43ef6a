/*
 * The three quote kinds a ticker can hold, end of day, realtime and tick, each with a display
 * name.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.Core
{
    public enum TickerQuotesType
    {
        [Display(Name = "End of Day")]
        EndOfDay,
        [Display(Name = "Realtime")]
        Realtime,
        [Display(Name = "Tick")]
        Tick
    }
}
