using System.Collections.Generic;
using PortfolioManager.BusinessModel;

/// <summary>
/// Copies a trade group's fields into each given parameter dictionary, under the names of the
/// domain catalog's trade group entry (the alert scanner and the trade group grid's actions read them).
/// </summary>
public static class ItemBinder
{
    public static void Bind(TradeGroup tradeGroup, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        AppendTradeGroupFields(tradeGroup, fieldDictionaries);
    }

    public static void AppendTradeGroupFields(TradeGroup tradeGroup, IEnumerable<IDictionary<string, object>> fieldDictionaries)
    {
        // The names are the catalog's own markers for the entry's name, description and currency code.
        var values = new Dictionary<string, object>
        {
            [ResourceStrings.Lookup(-467430428)] = tradeGroup.Name,
            [ResourceStrings.Lookup(-467417051)] = tradeGroup.Description,
            // The entry's third text is the currency code, as in the account entry.
            [ResourceStrings.Lookup(-467529402)] = tradeGroup.Currency.Code,
        };
        DomainFieldWriter.Write(DomainCatalog.Current().GetTradeGroupEntry(), fieldDictionaries, values);
    }
}
