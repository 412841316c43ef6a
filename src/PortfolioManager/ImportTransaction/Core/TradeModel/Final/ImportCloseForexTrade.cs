/*
 * Forex closing margin trade: InstrumentType is fixed to Forex, and each GetValidator call returns
 * a new ImportCloseForexTradeValidator bound to this instance.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public sealed class ImportCloseForexTrade : ImportCloseMarginTradeBase
  {
    #region Overrides

    public override InstrumentType InstrumentType => InstrumentType.Forex;

    #endregion

    #region Protected

    protected override ValidatorBase GetValidator()
    {
      return new ImportCloseForexTradeValidator(this);
    }

    #endregion
  }
}
