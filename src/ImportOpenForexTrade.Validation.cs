using FluentValidation;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

public sealed class ImportOpenForexTradeRules : OpenMarginTradeValidator<ImportOpenForexTrade>
{
  public ImportOpenForexTradeRules()
  {
    this.RuleSet(ResourceStrings.Lookup(-467416225), this.AddLotSizeRules);
  }

  /// <summary>
  /// Runs only when the named rule set is selected; a lot size of zero or below fails.
  /// </summary>
  private void AddLotSizeRules()
  {
    // check to see that the lot size is greater than zero
    RuleFor(f => f.LotSize).GreaterThan(0).WithName("Lot size.");
  }
}
