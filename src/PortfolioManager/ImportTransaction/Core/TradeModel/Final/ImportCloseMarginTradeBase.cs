namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  /// <summary>
  /// Shared base of the share margin, forex and futures close trades. A close carries no margin
  /// figures of its own; they stay on the open trade it reduces.
  /// </summary>
  public abstract class ImportCloseMarginTradeBase : ImportCloseTradeBase
  {
  }
}
