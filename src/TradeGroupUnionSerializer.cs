using System.Collections.Generic;
using PortfolioManager.BusinessModel;

/// <summary>
/// Copies a trade group union's fields into each given parameter dictionary, under the names of
/// the domain catalog's trade group union entry.
/// </summary>
public static class TradeGroupUnionSerializer
{
    public static void Serialize(TradeGroupUnion tradeGroupUnion, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        AppendTradeGroupUnionFields(tradeGroupUnion, fieldDictionaries);
    }

    public static void AppendTradeGroupUnionFields(TradeGroupUnion tradeGroupUnion, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        var values = new Dictionary<string, object>
        {
            [ResourceStrings.Lookup(-467430428)] = tradeGroupUnion.Name,
            [ResourceStrings.Lookup(-467417051)] = tradeGroupUnion.Description,
            // The entry's third text is the currency code, as in the account entry.
            [ResourceStrings.Lookup(-467529402)] = tradeGroupUnion.Currency.Code,
        };
        DomainFieldWriter.Write(DomainCatalog.Current().GetTradeGroupUnionEntry(), fieldDictionaries, values);
    }
}
