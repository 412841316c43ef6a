/*
 * Plain-share closing trade, derived from ImportCloseTradeBase rather than the margin base:
 * InstrumentType is Share, and GetValidator builds a new ImportCloseShareTradeValidator over this
 * instance.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public sealed class ImportCloseShareTrade : ImportCloseTradeBase
  {
    #region Overrides

    public override InstrumentType InstrumentType => InstrumentType.Share;

    #endregion

    #region Protected

    protected override ValidatorBase GetValidator()
    {
      return new ImportCloseShareTradeValidator(this);
    }

    #endregion
  }
}
