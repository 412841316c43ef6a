using PortfolioManager.DatabaseModel;
using Views;

public sealed class OpenShareTradeAdapter : OpenTradeWrapper
{
    /// <summary>
    /// The cast throws if the wrapped trade is not an OpenShareTradeObject.
    /// </summary>
    public OpenShareTradeObject OpenShareTradeObject => (OpenShareTradeObject)OpenTradeBaseObject;
}
