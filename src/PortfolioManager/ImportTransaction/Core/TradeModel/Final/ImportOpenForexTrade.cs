/*
 * Forex opening margin trade: it fixes InstrumentType to Forex, adds a bindable LotSize, and has
 * GetValidator return a new ImportOpenForexTradeValidator over this instance.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;
using PortfolioManager.Validation.Validator;
using PortfolioManager.Validation.Validator.ImportTransaction.Core.TradeModel.Final;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public class ImportOpenForexTrade : ImportOpenMarginTradeBase
  {
    #region Overrides

    public override InstrumentType InstrumentType => InstrumentType.Forex;

    #endregion

    #region Properties

    private decimal lotSize;
    /// <summary>
    /// The value is stored as given, with no range check here, and it is set through SetProperty
    /// like the inherited margin fields.
    /// </summary>
    public decimal LotSize
    {
      get => lotSize;
      set => SetProperty(ref lotSize, value, () => LotSize);
    }

    #endregion

    #region Protected

    protected override ValidatorBase GetValidator()
    {
      return new ImportOpenForexTradeValidator(this);
    }

    #endregion
  }
}
