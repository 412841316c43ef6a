using Newtonsoft.Json;

/// <summary>
/// One price bar from JSON with short keys; TradeCount and Volume are int, so a JSON value above
/// Int32.MaxValue fails to deserialize.
/// </summary>
public sealed class PriceBar
{
    #region Properties

    [JsonProperty(PropertyName = "Hp")]
    public double High { get; set; }

    [JsonProperty(PropertyName = "Lp")]
    public double Low { get; set; }

    [JsonProperty(PropertyName = "Op")]
    public double Open { get; set; }

    [JsonProperty(PropertyName = "P")]
    public double Close { get; set; }

    [JsonProperty(PropertyName = "T")]
    public int TradeCount { get; set; }

    [JsonProperty(PropertyName = "V")]
    public int Volume { get; set; }

    #endregion
}
