/*
 * Holds one intraday price bar read by Newtonsoft.Json, whose attributes map the numbered JSON
 * keys, such as "1. open", onto the open, high, low, close and volume properties.
 */
using Newtonsoft.Json;

public sealed class IntradayPriceBar
{
    private double open;
    private double high;
    private double low;
    private double close;
    private int volume;

    [JsonProperty(PropertyName = "1. open")]
    public double Open
    {
        get => open;
        set => open = value;
    }

    [JsonProperty(PropertyName = "2. high")]
    public double High
    {
        get => high;
        set => high = value;
    }

    [JsonProperty(PropertyName = "3. low")]
    public double Low
    {
        get => low;
        set => low = value;
    }

    [JsonProperty(PropertyName = "4. close")]
    public double Close
    {
        get => close;
        set => close = value;
    }

    /// <summary>
    /// Volume is an int, so a JSON volume above Int32.MaxValue fails to deserialize instead of
    /// being stored.
    /// </summary>
    [JsonProperty(PropertyName = "5. volume")]
    public int Volume
    {
        get => volume;
        set => volume = value;
    }
}
