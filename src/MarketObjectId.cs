/*
 * Holds a MarketObject as a typed identifier, and converts implicitly so a MarketObject can be
 * passed wherever a MarketObjectId is expected.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System.Xml.Serialization;

public sealed partial class MarketObjectId : TypeSafeObjectID<MarketObject>
{
    public MarketObjectId(MarketObject market)
        : base(market)
    {
    }

    public static implicit operator MarketObjectId(MarketObject value)
    {
        return new MarketObjectId(value);
    }
}
