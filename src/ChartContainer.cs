/*
 * Wraps one Yahoo end-of-day model so that Json.NET reads and writes it under the JSON key
 * "Chart".
 */
using Newtonsoft.Json;
using PortfolioManager.DataFeed.Plugin.Yahoo.YahooEndOfDay;

public sealed class ChartContainer
{
    YahooEndOfDayModel chart;

    [JsonProperty(PropertyName = "Chart")]
    public YahooEndOfDayModel Chart
    {
        get { return this.chart; }
        set { this.chart = value; }
    }
}
