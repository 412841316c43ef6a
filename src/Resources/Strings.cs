namespace PortfolioManager.Resources.Languages
{
    /// <summary>
    /// Named texts of the trade queries. Their texts are not in the program's files, so each comes
    /// back as a marker made of its key (as ResourceStrings does with its numbers).
    /// </summary>
    internal static class Strings
    {
        public static string SaveOpenTrade_Header_Text => nameof(SaveOpenTrade_Header_Text);

        public static string AddOpenTradesByImportToDatabase_NoUserObject => nameof(AddOpenTradesByImportToDatabase_NoUserObject);

        public static string AddOpenTradesByImportToDatabase_NoTickerObject => nameof(AddOpenTradesByImportToDatabase_NoTickerObject);

        public static string AddOpenTradesAdjustment => nameof(AddOpenTradesAdjustment);

        public static string ChangeTickerObjectForOpenTrade_OldTickerNotFound => nameof(ChangeTickerObjectForOpenTrade_OldTickerNotFound);

        public static string ChangeTickerObjectForOpenTrade_NewTickerNotFound => nameof(ChangeTickerObjectForOpenTrade_NewTickerNotFound);

        public static string ChangeTickerObjectForOpenTrade_Info => nameof(ChangeTickerObjectForOpenTrade_Info);

        public static string DeleteOpenTradeQuantityAdjustmentObject_OpenTradeNotFound => nameof(DeleteOpenTradeQuantityAdjustmentObject_OpenTradeNotFound);

        public static string StatisticsBuilder_GetTradeObjectBaseQueryByInstrumentType_Error_ => nameof(StatisticsBuilder_GetTradeObjectBaseQueryByInstrumentType_Error_);
    }
}
