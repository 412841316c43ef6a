/*
 * Wraps an open share trade and returns it typed again by casting the base wrapper's trade object.
 */
using PortfolioManager.DatabaseModel;
using Views;

public sealed class OpenShareTradeAdapter : OpenTradeWrapper
{
    public OpenShareTradeAdapter(OpenShareTradeObject openShareTradeObject) : base(openShareTradeObject)
    {
    }

    public OpenShareTradeObject OpenShareTradeObject => (OpenShareTradeObject)OpenTradeBaseObject;
}
