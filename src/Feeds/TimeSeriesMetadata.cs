using Newtonsoft.Json;

/// <summary>
/// The "Meta Data" block of an AlphaVantage time-series reply: what was asked (information,
/// symbol, interval, output size), when the data was last refreshed and in which time zone. Daily
/// and intraday replies number the later entries differently; both are read.
/// </summary>
public sealed class TimeSeriesMetadata
{
    [JsonProperty("1. Information")]
    public string Information { get; set; }

    [JsonProperty("2. Symbol")]
    public string Symbol { get; set; }

    [JsonProperty("3. Last Refreshed")]
    public string LastRefreshed { get; set; }

    [JsonProperty("4. Interval")]
    public string Interval { get; set; }

    [JsonProperty("4. Output Size")]
    public string OutputSize { get; set; }

    [JsonProperty("5. Time Zone")]
    public string TimeZone { get; set; }

    [JsonProperty("5. Output Size")]
    private string IntradayOutputSize
    {
        set => OutputSize = value;
    }

    [JsonProperty("6. Time Zone")]
    private string IntradayTimeZone
    {
        set => TimeZone = value;
    }
}
