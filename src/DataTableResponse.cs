/*
 * Carries FrankedDividendRow rows that Newtonsoft.Json reads from the JSON key "aaData".
 */
using Newtonsoft.Json;

public sealed class DataTableResponse {
    private FrankedDividendRow[] data;

    [JsonProperty(PropertyName = "aaData")]
    public FrankedDividendRow[] Data {
        get { return data; }
        set { data = value; }
    }
}
