/*
 * Message kinds that each name one area of data to reload, from status messages to trades. Values
 * follow declaration order from zero, so ReloadStatusMessages is 0 and ReloadTrades is 31.
 * Inserting or reordering a member shifts every later value, which matters wherever these numbers
 * are stored or compared.
 */
namespace Views
{
    public enum MessageType
    {
        ReloadStatusMessages,
        ReloadDataFeeds,
        ReloadAccounts,
        ReloadMarkets,
        ReloadOpenTrades,
        ReloadClosedTrades,
        ReloadTickers,
        ReloadTicker,
        ReloadTickerData,
        ReloadAlerts,
        ReloadAlertResults,
        ReloadBrokerageFormulas,
        ReloadCurrencies,
        ReloadCurrencyConversionMaps,
        ReloadFields,
        ReloadFormulas,
        ReloadInstrumentFormulas,
        ReloadTradeGroups,
        ReloadTradeGroupUnions,
        ReloadWatchLists,
        ReloadWatchListSymbols,
        ReloadIncomes,
        ReloadCustomGridViews,
        ReloadAccountTransactions,
        ReloadCsvDataTemplates,
        ReloadTradeExpenses,
        ReloadMarketTradingHoursTemplates,
        ReloadTradingNotes,
        ReloadUsers,
        ReloadDividends,
        ReloadTransactions,
        ReloadTrades,
    }
}
