/*
 * Futures opening margin trade: InstrumentType is Futures, it adds bindable TickValue and
 * TickSize, and GetValidator returns a new ImportOpenFuturesTradeValidator over this instance.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;
using PortfolioManager.Validation.Validator;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public class ImportOpenFuturesTrade : ImportOpenMarginTradeBase
  {
    #region Overrides

    public override InstrumentType InstrumentType => InstrumentType.Futures;

    #endregion

    #region Properties

    /// <summary>
    /// TickValue and TickSize are independent decimals; nothing here relates one to the other or
    /// checks that either is positive.
    /// </summary>
    private decimal tickValue;
    public decimal TickValue
    {
      get => tickValue;
      set => SetProperty(ref tickValue, value, () => TickValue);
    }

    private decimal tickSize;
    public decimal TickSize
    {
      get => tickSize;
      set => SetProperty(ref tickSize, value, () => TickSize);
    }

    #endregion

    #region Protected

    protected override ValidatorBase GetValidator()
    {
      return new ImportOpenFuturesTradeValidator(this);
    }

    #endregion
  }
}
