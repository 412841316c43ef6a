using Newtonsoft.Json;

public sealed class ChartContainer
{
    au chart;

    /// <summary>
    /// Serialized under the key "Chart".
    /// </summary>
    [JsonProperty(PropertyName = "Chart")]
    public au Chart
    {
        get { return this.chart; }
        set { this.chart = value; }
    }
}
