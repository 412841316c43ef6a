/*
 * Plain-share opening trade, derived from ImportOpenTradeBase with no margin fields:
 * InstrumentType is Share, and GetValidator returns a new ImportOpenShareTradeValidator over this
 * instance.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public sealed class ImportOpenShareTrade : ImportOpenTradeBase
  {
    #region Overrides

    public override InstrumentType InstrumentType => InstrumentType.Share;

    #endregion

    #region Protected

    protected override ValidatorBase GetValidator()
    {
      return new ImportOpenShareTradeValidator(this);
    }

    #endregion
  }
}
