namespace PortfolioManager.Properties
{
    /// <summary>
    /// Titles of the account transaction grids, each its own name as a marker (the program's texts
    /// are not in its sources).
    /// </summary>
    internal static partial class Resources
    {
        public static string ACCOUNT_TRANSACTIONS_GRID_VIEW_PANEL_TITLE => nameof(ACCOUNT_TRANSACTIONS_GRID_VIEW_PANEL_TITLE);

        public static string HYPOTHETICAL_TRADES_GRID_VIEW_PANEL_TITLE => nameof(HYPOTHETICAL_TRADES_GRID_VIEW_PANEL_TITLE);
    }
}

namespace PortfolioManager.Helpers
{
    /// <summary>
    /// Looks a resource key up in the localized texts. The texts are not in the program's files,
    /// so the key itself comes back as the marker.
    /// </summary>
    public static class LocalizedValueExtensions
    {
        public static string LookupLocalizedValue(this string key)
        {
            return key;
        }
    }
}
