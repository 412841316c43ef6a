/*
 * Copies one dividend's market, ticker, dates, quantity and monetary amounts into every record of
 * a sequence, under keys resolved from resource strings.
 */
using System.Collections.Generic;
using PortfolioManager.BusinessModel;

public static class DividendRecordWriter
{
    public static void WriteDividendFields(Dividend dividend, IEnumerable<IDictionary<string, object>> records)
    {
        // Each record receives the same twelve values; an empty sequence leaves nothing changed.
        foreach (IDictionary<string, object> record in records)
        {
            // Indexer assignment adds the key or replaces a value already stored under it.
            record[ResourceStrings.Lookup(-467529654)] = dividend.Market.MarketObject.TypeSafeMarketObjectID;
            record[ResourceStrings.Lookup(-467529659)] = dividend.StockTicker.StockTickerObject.TickerKey;
            record[ResourceStrings.Lookup(-467517818)] = dividend.ExIncomeDate;
            record[ResourceStrings.Lookup(-467517803)] = dividend.IncomePaymentDate;
            record[ResourceStrings.Lookup(-467415430)] = dividend.Quantity;
            // Monetary fields store each wrapper's ValueOrDefault rather than the wrapper object
            // itself.
            record[ResourceStrings.Lookup(-467517763)] = dividend.RatePerUnit.ValueOrDefault;
            record[ResourceStrings.Lookup(-467418767)] = dividend.TaxCredit.ValueOrDefault;
            record[ResourceStrings.Lookup(-467418879)] = dividend.TaxDeducted.ValueOrDefault;
            record[ResourceStrings.Lookup(-467418857)] = dividend.ForeignTaxDeducted.ValueOrDefault;
            record[ResourceStrings.Lookup(-467528672)] = dividend.NetIncomeAmount.ValueOrDefault;
            record[ResourceStrings.Lookup(-467528246)] = dividend.TotalIncomeAmount.ValueOrDefault;
            record[ResourceStrings.Lookup(-467528238)] = dividend.GrossIncomeAmount.ValueOrDefault;
        }
    }
}
