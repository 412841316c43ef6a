/*
 * Share-margin closing trade: InstrumentType is fixed to ShareMargin, and each GetValidator call
 * returns a new ImportCloseShareMarginTradeValidator bound to this instance.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public sealed class ImportCloseShareMarginTrade : ImportCloseMarginTradeBase
  {
    #region Overrides

    public override InstrumentType InstrumentType => InstrumentType.ShareMargin;

    #endregion

    #region Protected

    protected override ValidatorBase GetValidator()
    {
      return new ImportCloseShareMarginTradeValidator(this);
    }

    #endregion
  }
}
