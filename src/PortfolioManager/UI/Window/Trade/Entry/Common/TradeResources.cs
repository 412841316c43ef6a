namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    /// <summary>
    /// Named texts of the trade windows. Their texts are not in the program's files, so each comes
    /// back as a marker made of its key (as ResourceStrings does with its numbers).
    /// </summary>
    internal static class TradeResources
    {
        public static string FailedToPersistTextResource => nameof(FailedToPersistTextResource);

        public static string FailedToPersistResource => nameof(FailedToPersistResource);
    }
}
