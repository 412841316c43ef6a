/*
 * Copies one Australian dividend's market, ticker, dates, quantity, rate, tax, franking and income
 * amounts into every dictionary of a sequence, under fixed column-style keys, so each dictionary
 * ends up holding the same record values.
 */
#region

using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using System.Collections.Generic;

#endregion

public static class AustralianDividendMapping
{
  #region Public and Internal Methods

  /// <summary>
  /// Existing entries under the same keys are overwritten. r is read only inside the loop, so an
  /// empty s leaves r untouched.
  /// </summary>
  public static void PopulateDictionaries(AustralianDividend r,
      IEnumerable<IDictionary<string, object>> s)
  {
    foreach (var i in s)
    {
      i["MarketID"] = r.Market.MarketObject.TypeSafeMarketObjectID;
      i["TickerKeyID"] = r.StockTicker.StockTickerObject.TickerKey;
      i["xdiv"] = r.ExIncomeDate;
      i["paydate"] = r.IncomePaymentDate;
      i["Units"] = r.Quantity;
      i["CentsPerUnit"] = r.RatePerUnit.ValueOrDefault;
      i["CompanyTaxRate"] = r.CompanyTaxPercentRate;
      i["franking"] = r.PercentFranked;
      i["AmountLicCapitalGain"] = r.LicCapitalGain.ValueOrDefault;
      i["FrankingCreditAmount"] = r.FrankingCreditAmount.ValueOrDefault;
      i["AmountUnfranked"] = r.UnfrankedAmount.ValueOrDefault;
      i["AmountFranked"] = r.FrankedAmount.ValueOrDefault;
      i["NetIncomeAmount"] = r.NetIncomeAmount.ValueOrDefault;
      i["TotalIncomeAmount"] = r.TotalIncomeAmount.ValueOrDefault;
      // Gross income goes under the key TotalIncomeAmt, which is separate from the
      // TotalIncomeAmount key set on the line before.
      i["TotalIncomeAmt"] = r.GrossIncomeAmount.ValueOrDefault;
    }
  }

  #endregion
}
