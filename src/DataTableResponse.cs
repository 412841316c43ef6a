using Newtonsoft.Json;

public sealed class DataTableResponse {
    private DividendRecord2[] data;

    /// <summary>
    /// The reply's rows arrive under the JSON key "aaData" and map here; a missing key leaves this
    /// null.
    /// </summary>
    [JsonProperty(PropertyName = "aaData")]
    public DividendRecord2[] Data {
        get { return data; }
        set { data = value; }
    }
}
