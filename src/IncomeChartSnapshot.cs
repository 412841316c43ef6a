/// <summary>
/// Captures an income chart panel's periodicity, base currency and date range at construction and
/// returns them through getters. The fields are readonly, so later changes to the panel model never
/// reassign them.
/// </summary>
public sealed class IncomeChartSnapshot {
   
   private readonly PortfolioManager.UI.ViewPanel.Chart.Bar.PeriodicityType periodicityType;
   
   private readonly PortfolioManager.DatabaseModel.CurrencyObject baseCurrency;
   
   private readonly PortfolioManager.Core.ObservableDateTimeRange dateTimeRange;
   
   public IncomeChartSnapshot(PortfolioManager.UI.ViewPanel.Chart.Bar.IncomeChartViewPanelModel model) {
      this.periodicityType = model.PeriodicityType;
      this.baseCurrency = model.BaseCurrencyObject;
      // Stores the object returned by Clone(), not the model's own range instance.
      this.dateTimeRange = model.DateTimeRange.Clone();
   }
   
   public PortfolioManager.UI.ViewPanel.Chart.Bar.PeriodicityType GetPeriodicityType() {
      return this.periodicityType;
   }
   
   public PortfolioManager.DatabaseModel.CurrencyObject GetBaseCurrency() {
      return this.baseCurrency;
   }
   
   public PortfolioManager.Core.ObservableDateTimeRange GetDateTimeRange() {
      return this.dateTimeRange;
   }
}
