/*
 * Share-margin opening trade: InstrumentType is ShareMargin, and each GetValidator call returns a
 * new ImportOpenShareMarginTradeValidator over this instance; all margin fields come from the
 * base.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public class ImportOpenShareMarginTrade : ImportOpenMarginTradeBase
  {
    #region Overrides

    public override InstrumentType InstrumentType => InstrumentType.ShareMargin;

    #endregion

    #region Protected

    protected override ValidatorBase GetValidator()
    {
      return new ImportOpenShareMarginTradeValidator(this);
    }

    #endregion
  }
}
