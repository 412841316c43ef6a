namespace PortfolioManager.Resources
{
    /// <summary>
    /// Named texts of the data feed engine's status and log messages. The texts behind the names are
    /// not in the program, so each gives its own name as a marker.
    /// </summary>
    public static class Resources
    {
        public static string FailedToGetObject => nameof(FailedToGetObject);

        public static string DataFeedEngineSavingDataToDatabase => nameof(DataFeedEngineSavingDataToDatabase);

        public static string DataFeedEngineFinishedSavingDataToDatabase => nameof(DataFeedEngineFinishedSavingDataToDatabase);
    }
}
