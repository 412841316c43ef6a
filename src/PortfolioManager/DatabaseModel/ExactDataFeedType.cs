using PortfolioManager.DatabaseModel;
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// Kind of data a feed supplies; the Display names are shown to the user, for example "EOD" for
    /// EndOfDay.
    /// </summary>
    public enum ExactDataFeedType
    {
        /// <summary>
        /// End of Day type for the data feed.
        /// </summary>
        [Display(Name = "EOD", Description = "End of Day")]
        EndOfDay,

        /// <summary>
        /// Tick type for the data feed.
        /// </summary>
        [Display(Name = "Tick", Description = "Tick")]
        Tick,

        /// <summary>
        /// Realtime type for the data feed.
        /// </summary>
        [Display(Name = "Real-Time", Description = "Real-Time")]
        Realtime,

        /// <summary>
        /// Ticker Info Data type for the data feed.
        /// </summary>
        [Display(Name = "Ticker Info Data", Description = "Ticker Info Data")]
        TickerInfoData,

        /// <summary>
        /// Historical Dividend type for the data feed.
        /// </summary>
        [Display(Name = "Historical Dividend", Description = "Historical Dividend")]
        HistoricalDividend
    }
}
