/*
 * Wraps an open share margin trade and gives it back typed, by casting the base wrapper's object
 * to the share trade type.
 */
using PortfolioManager.DatabaseModel;

/// <summary> An open share margin trade. </summary>
public sealed class OpenShareMarginTradeItem : OpenMarginTradeWrapper
{
    public OpenShareMarginTradeItem(OpenShareMarginTradeObject openShareMarginTradeObject) : base(openShareMarginTradeObject)
    {
    }

    public OpenShareMarginTradeObject OpenShareMarginTradeObject => (OpenShareMarginTradeObject)OpenMarginTradeBaseObject;
}
