/*
 * Json.NET target for a daily stock time-series reply. The JsonProperty names map the reply's
 * keys, which contain spaces and parentheses, and the daily entries are keyed by DateTime.
 */
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;

public sealed class StockSeriesResponse
{
   [JsonProperty(PropertyName = "Meta Data")]
   public TimeSeriesMetadata                         MetaData    { get; set; }
   [JsonProperty(PropertyName = "Time Series (Daily)")]
   public Dictionary<System.DateTime, DailyPriceBar> DailySeries { get; set; }
}
