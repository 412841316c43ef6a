using System;
using Newtonsoft.Json;

/// <summary>
/// Maps one dividend entry from JSON whose keys contain spaces; Amount and FrankingRate are read
/// through DecimalJsonConverter rather than the default number handling.
/// </summary>
public sealed class FrankedDividendRow
{
    #region Properties

    [JsonProperty(PropertyName = "Ex Dividend Date")]
    public DateTime ExDividendDate { get; set; }

    [JsonProperty(PropertyName = "Payable Date")]
    public DateTime PayableDate { get; set; }

    [JsonProperty(PropertyName = "Amount")]
    [JsonConverter(typeof(DecimalJsonConverter))]
    public decimal Amount { get; set; }

    [JsonProperty(PropertyName = "Franking Rate")]
    [JsonConverter(typeof(DecimalJsonConverter))]
    public decimal FrankingRate { get; set; }

    #endregion
}
