/*
 * Maps the JSON "Series" array onto end-of-day price bars.
 */
using Newtonsoft.Json;

namespace PortfolioManager.DataFeed.Plugin.Yahoo.YahooEndOfDay
{
    public sealed class YahooEndOfDayModel
    {
        [JsonProperty("Series")]
        public PriceBar[] EndOfDayQuotes { get; set; }
    }
}
