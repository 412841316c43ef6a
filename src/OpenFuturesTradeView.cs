/*
 * Presents an open futures trade, adding its tick value and tick size to the margin trade wrapper.
 */
using PortfolioManager.DatabaseModel;

public sealed partial class OpenFuturesTradeView : OpenMarginTradeWrapper
{
  public OpenFuturesTradeView(OpenFuturesTradeObject openFuturesTradeObject) : base(openFuturesTradeObject)
  {
  }

  public OpenFuturesTradeObject OpenFuturesTradeObject
  {
    get
    {
      // The cast relies on the base keeping the futures object that was passed to the constructor.
      return (OpenFuturesTradeObject)OpenMarginTradeBaseObject;
    }
  }

  public decimal TickValue => OpenFuturesTradeObject.TickValue;

  public decimal TickSize => OpenFuturesTradeObject.TickSize;
}
