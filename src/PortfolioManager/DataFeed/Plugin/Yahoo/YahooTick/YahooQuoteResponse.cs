using System.Collections.Generic;
using Newtonsoft.Json;

namespace PortfolioManager.DataFeed.Plugin.Yahoo
{
    /// <summary>
    /// The "quoteResponse" object of Yahoo's quote service: the quotes found ("result") or the
    /// error it reports ("error", null when the request was accepted).
    /// </summary>
    public sealed class YahooQuoteResponse
    {
        [JsonProperty("result")]
        public List<YahooData> YahooData { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }
    }
}
