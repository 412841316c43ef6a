/*
 * Models an Australian dividend as an income record with franking. The franked share of
 * RatePerUnit × Quantity earns a franking credit derived from the company tax rate. The gross
 * income adds that credit to the cash total. Only the rate, the franked share and the LIC capital
 * gain are stored; the credit, the franked and unfranked amounts and the income totals are
 * recomputed on each read.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;

namespace PortfolioManager.DatabaseModel {
  public class AustralianDividendObject : IncomeBaseObject {
    public AustralianDividendObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    #region Private Data

    TypeSafeObjectID<AustralianDividendObject> mTypeSafeAustralianDividendObjectId;

    private decimal mCompanyTaxPercentRate;
    private decimal mPercentFranked;
    private decimal mLicCapitalGain;

    #endregion

    public override void AfterConstruction() {
      base.AfterConstruction();

      // Both values are fractions, not percents: 0.30 means 30 percent and 1 means fully franked.
      CompanyTaxPercentRate = 0.30M;
      PercentFranked = 1M;
    }

    #region Public Properties

    /// <summary>
    /// Type save wrapper for easier to read code in the GUI Forms
    /// </summary>
    [NonPersistent]
    public TypeSafeObjectID<AustralianDividendObject> TypeSafeAustralianDividendObjectID =>
        mTypeSafeAustralianDividendObjectId ??
        (mTypeSafeAustralianDividendObjectId = this);

    [DbType("decimal(18, 10)")]
    public decimal CompanyTaxPercentRate {
      get => mCompanyTaxPercentRate;
      set => SetPropertyValue(nameof(CompanyTaxPercentRate), ref mCompanyTaxPercentRate, value);
    }
    [DbType("decimal(18, 10)")]
    public decimal PercentFranked {
      get => mPercentFranked;
      set => SetPropertyValue(nameof(PercentFranked), ref mPercentFranked, value);
    }
    [DbType("decimal(18, 6)")]
    public decimal LicCapitalGain {
      get => mLicCapitalGain;
      set => SetPropertyValue(nameof(LicCapitalGain), ref mLicCapitalGain, value);
    }
    [NonPersistent]
    [FieldLabel(nameof(FrankedAmount))]
    [FieldLabel(nameof(CompanyTaxPercentRate))]
    public decimal FrankingCreditAmount {
      get {
        try {
          // Grosses up the franked cash. With RatePerUnit 0.5, Quantity 1000 and full franking,
          // 500 × 0.30 / 0.70 gives about 214.29.
          return FrankedAmount * (CompanyTaxPercentRate / (1 - CompanyTaxPercentRate));
        } catch (Exception) {
          return decimal.Zero;
        }
      }
    }
    [NonPersistent]
    [FieldLabel(nameof(Quantity))]
    [FieldLabel(nameof(PercentFranked))]
    [FieldLabel(nameof(RatePerUnit))]
    public decimal UnfrankedAmount {
      get {
        var total = RatePerUnit * Quantity;
        // Complement of FrankedAmount, so the two split RatePerUnit × Quantity between them. In
        // the example above, the unfranked amount is 0.
        return (1 - PercentFranked) * total;
      }
    }
    [NonPersistent]
    [FieldLabel(nameof(RatePerUnit))]
    [FieldLabel(nameof(Quantity))]
    [FieldLabel(nameof(PercentFranked))]
    public decimal FrankedAmount {
      get {
        var total = RatePerUnit * Quantity;
        return PercentFranked * total;
      }
    }
    #endregion

    [FieldLabel(nameof(TotalIncomeAmount))]
    public override decimal NetIncomeAmount => TotalIncomeAmount;
    [FieldLabel(nameof(RatePerUnit))]
    [FieldLabel(nameof(Quantity))]
    public override decimal TotalIncomeAmount => RatePerUnit * Quantity;
    [FieldLabel(nameof(TotalIncomeAmount))]
    [FieldLabel(nameof(FrankingCreditAmount))]
    public override decimal GrossIncomeAmount => TotalIncomeAmount + FrankingCreditAmount;
  }
}
