using PortfolioManager.DatabaseModel;

public sealed partial class OpenFuturesTradeView : OpenMarginTradeWrapper
{
  public OpenFuturesTradeObject OpenFuturesTradeObject
  {
    get
    {
      // Throws InvalidCastException if the wrapped margin trade is not a futures trade.
      return (OpenFuturesTradeObject)OpenMarginTradeBaseObject;
    }
  }

  public decimal TickValue => OpenFuturesTradeObject.TickValue;

  public decimal TickSize => OpenFuturesTradeObject.TickSize;
}
