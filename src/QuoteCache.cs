/*
 * Reads a JSON time-series payload. The "Meta Data" property maps to MetaData, and every other
 * property is kept in the extension dictionary. After deserialization, the first extra property
 * whose key starts with a looked-up prefix becomes the date-keyed bar dictionary.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

public sealed class QuoteCache
{
    // This SHOULD be the un-typed data so that when serializing, we capture all properties
    [JsonExtensionData]
    private IDictionary<string, JToken> _additionalData;

    public QuoteCache()
    {
        _additionalData = new Dictionary<String, JToken>();
    }

    [JsonProperty("Meta Data")]
    public TimeSeriesMetadata MetaData { get; set; }

    public Dictionary<DateTime, IntradayPriceBar> RealtimeQuoteByDate { get; set; }

    [OnDeserialized]
    private void SetAdditionalDataObject(StreamingContext context)
    {
        foreach (var kvp in _additionalData)
        {
            if (!kvp.Key.StartsWith(ResourceStrings.Lookup(-467406609))) continue;

            // The first matching key wins and the loop stops, so any later match is ignored.
            RealtimeQuoteByDate = _additionalData[kvp.Key].ToObject<Dictionary<DateTime, IntradayPriceBar>>();
            return;
        }

        // A payload without a matching key gives an empty dictionary rather than leaving the
        // property null.
        RealtimeQuoteByDate = new Dictionary<DateTime, IntradayPriceBar>();
    }
}
