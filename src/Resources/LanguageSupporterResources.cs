namespace LanguageSupporter.Resources
{
    /// <summary>
    /// Named texts of the data feed presenters. Their texts are not in the program's files, so each
    /// comes back as a marker made of its key (as Resources/Strings.cs does).
    /// </summary>
    internal static class Resources
    {
        public static string DataFeed_Plugin_UNSUPPORTED_PluginSettingsType => nameof(DataFeed_Plugin_UNSUPPORTED_PluginSettingsType);

        public static string EditDataFeedPresenter_EditDataFeedView_CouldNotFindMarketObject => nameof(EditDataFeedPresenter_EditDataFeedView_CouldNotFindMarketObject);
    }
}
