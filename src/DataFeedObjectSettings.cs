/*
 * Builds the key text once, at construction, by formatting a looked-up template with the data feed
 * object's Oid.
 */
using PortfolioManager.DatabaseModel;

public sealed class DataFeedObjectSettings : ChartEngine
{

    private readonly string title;

    public DataFeedObjectSettings(DataFeedObject dataFeedObject)
    {
        title = string.Format(ResourceStrings.Lookup(-467429467), dataFeedObject.Oid);
    }

    public override string KeyText() => title;
}
