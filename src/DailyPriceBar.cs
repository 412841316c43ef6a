/*
 * Holds one day's price record as Json.NET reads it. JsonProperty maps each property to a numbered
 * JSON key, from open, high, low and close through adjusted close, volume, dividend amount and
 * split coefficient. The accessors only read and write the backing fields, with no checks.
 */
using Newtonsoft.Json;

public sealed class DailyPriceBar
{
    private double open;
    private double high;
    private double low;
    private double close;
    private double adjustedClose;
    private int volume;
    private double dividendAmount;
    private double splitCoefficient;
    /// <summary>
    /// The key must match the JSON text exactly, including the numeric prefix and the space after
    /// the period.
    /// </summary>
    [JsonPropertyAttribute(PropertyName="1. open")]
    public double Open {
        get => 
            this.open;
        set => 
            this.open = value;
    }
    [JsonPropertyAttribute(PropertyName="2. high")]
    public double High {
        get => 
            this.high;
        set => 
            this.high = value;
    }
    [JsonPropertyAttribute(PropertyName="3. low")]
    public double Low {
        get => 
            this.low;
        set => 
            this.low = value;
    }
    [JsonPropertyAttribute(PropertyName="4. close")]
    public double Close {
        get => 
            this.close;
        set => 
            this.close = value;
    }
    [JsonPropertyAttribute(PropertyName="5. adjusted close")]
    public double AdjustedClose {
        get => 
            this.adjustedClose;
        set => 
            this.adjustedClose = value;
    }
    /// <summary>
    /// Volume is a 32-bit int, so it holds at most Int32.MaxValue.
    /// </summary>
    [JsonPropertyAttribute(PropertyName="6. volume")]
    public int Volume {
        get => 
            this.volume;
        set => 
            this.volume = value;
    }
    [JsonPropertyAttribute(PropertyName="7. dividend amount")]
    public double DividendAmount {
        get => 
            this.dividendAmount;
        set => 
            this.dividendAmount = value;
    }
    [JsonPropertyAttribute(PropertyName="8. split coefficient")]
    public double SplitCoefficient {
        get => 
            this.splitCoefficient;
        set => 
            this.splitCoefficient = value;
    }
}
