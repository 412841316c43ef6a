/*
 * Copies the fields of one trust distribution into each attribute dictionary supplied, keyed by
 * property name, so every dictionary ends up holding the same values. The dictionaries are changed
 * in place, and keys they already hold are overwritten; an empty sequence leaves nothing changed.
 */
using System.Collections.Generic;
using PortfolioManager.BusinessModel;

public static class TrustDistributionExporter
{
    /// <summary>
    /// Each key comes from nameof, so renaming a TrustDistribution property also renames the key
    /// that readers of these dictionaries must look up.
    /// </summary>
    public static void ExportTrustDistributions(TrustDistribution trustDistribution, IEnumerable<IDictionary<string, object>> dividendAttributes)
    {
        // The same distribution is written into every dictionary; nothing in the loop depends on
        // which dictionary is current.
        foreach (IDictionary<string, object> attributes in dividendAttributes)
        {
            // Market and ticker are stored as identifiers reached through their wrapped objects,
            // not as the wrapper objects themselves.
            attributes[nameof(TrustDistribution.Market)] = trustDistribution.Market.MarketObject.TypeSafeMarketObjectID;
            attributes[nameof(TrustDistribution.StockTicker)] = trustDistribution.StockTicker.StockTickerObject.TickerKey;
            // Dates and quantity are stored as they are, with no unwrapping.
            attributes[nameof(TrustDistribution.ExIncomeDate)] = trustDistribution.ExIncomeDate;
            attributes[nameof(TrustDistribution.IncomePaymentDate)] = trustDistribution.IncomePaymentDate;
            attributes[nameof(TrustDistribution.Quantity)] = trustDistribution.Quantity;                
            // From here on each amount is unwrapped with ValueOrDefault rather than stored as its
            // wrapper.
            attributes[nameof(TrustDistribution.RatePerUnit)] = trustDistribution.RatePerUnit.ValueOrDefault;
            attributes[nameof(TrustDistribution.FrankedAmount)] = trustDistribution.FrankedAmount.ValueOrDefault;
            attributes[nameof(TrustDistribution.UnfrankedAmount)] = trustDistribution.UnfrankedAmount.ValueOrDefault;
            attributes[nameof(TrustDistribution.InterestPaymentAmount)] = trustDistribution.InterestPaymentAmount.ValueOrDefault;
            attributes[nameof(TrustDistribution.TaxDeferredIncome)] = trustDistribution.TaxDeferredIncome.ValueOrDefault;
            attributes[nameof(TrustDistribution.AmitCostBaseIncrease)] = trustDistribution.AmitCostBaseIncrease.ValueOrDefault;
            attributes[nameof(TrustDistribution.AmitCostBaseDecrease)] = trustDistribution.AmitCostBaseDecrease.ValueOrDefault;
            attributes[nameof(TrustDistribution.ForeignSourceIncome)] = trustDistribution.ForeignSourceIncome.ValueOrDefault;
            attributes[nameof(TrustDistribution.DiscountedCapitalGains)] = trustDistribution.DiscountedCapitalGains.ValueOrDefault;
            attributes[nameof(TrustDistribution.NonDiscountedCapitalGains)] = trustDistribution.NonDiscountedCapitalGains.ValueOrDefault;
            attributes[nameof(TrustDistribution.CgtConcession)] = trustDistribution.CgtConcession.ValueOrDefault;
            attributes[nameof(TrustDistribution.NonAssessable)] = trustDistribution.NonAssessable.ValueOrDefault;
            attributes[nameof(TrustDistribution.ResidentWithholdingTax)] = trustDistribution.ResidentWithholdingTax.ValueOrDefault;
            attributes[nameof(TrustDistribution.NonResidentWithholdingTax)] = trustDistribution.NonResidentWithholdingTax.ValueOrDefault;
            attributes[nameof(TrustDistribution.FrankingCreditAmount)] = trustDistribution.FrankingCreditAmount.ValueOrDefault;
            attributes[nameof(TrustDistribution.OtherNetFSI)] = trustDistribution.OtherNetFSI.ValueOrDefault;                
            // Net, total and gross amounts are copied as the distribution holds them, not
            // recomputed from the parts above.
            attributes[nameof(TrustDistribution.NetIncomeAmount)] = trustDistribution.NetIncomeAmount.ValueOrDefault;
            attributes[nameof(TrustDistribution.TotalIncomeAmount)] = trustDistribution.TotalIncomeAmount.ValueOrDefault;
            attributes[nameof(TrustDistribution.GrossIncomeAmount)] = trustDistribution.GrossIncomeAmount.ValueOrDefault;
        }
    }
}
