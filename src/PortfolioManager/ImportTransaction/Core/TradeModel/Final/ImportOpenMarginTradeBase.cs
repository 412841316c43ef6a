/*
 * Abstract base for margin opening trades that adds a bindable fixed-margin flag and one decimal
 * for leverage or per-contract margin.
 */
using PortfolioManager.Util.Binding;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public abstract class ImportOpenMarginTradeBase : ImportOpenTradeBase
  {
    #region Properties

    private bool isFixedMargin;
    public bool IsFixedMargin
    {
      get => isFixedMargin;
      set => SetProperty(ref isFixedMargin, value, () => IsFixedMargin);
    }

    /// <summary>
    /// One value serves both meanings, and this class does not read IsFixedMargin to interpret it.
    /// </summary>
    private decimal leverageOrMarginPerContract;
    public decimal LeverageOrMarginPerContract
    {
      get => leverageOrMarginPerContract;
      set => SetProperty(ref leverageOrMarginPerContract, value, () => LeverageOrMarginPerContract);
    }

    #endregion
  }
}
