using PortfolioManager.AppSetting;

namespace PortfolioManager.DataFeed.Plugin.Yahoo.YahooEndOfDay
{
    /// <summary>
    /// Fixed texts of the Yahoo end-of-day feed: the service address, the download path with its
    /// query names, the CSV delimiter, and the diagnostic mail addresses, which come from the data
    /// feed settings (DiagnosticMailSender, DiagnosticMailRecipient) rather than from here.
    /// </summary>
    internal static class Resources
    {
        public static string ServiceHost => "https://query1.finance.yahoo.com/";

        public static string RohDetailUrlFragment => "v7/finance/download/{symbol}?period1={period1}&period2={period2}&interval=1d&events=history&crumb={crumb}";

        public static string QueryParameterNameSymbol => "symbol";

        public static string QueryParameterNameStartDateUnix => "period1";

        public static string QueryParameterNameEndDateUnix => "period2";

        public static string QueryParameterNameCrumb => "crumb";

        public static string CsvDelimiter => ",";

        public static string TestMailAuthenticationMechanism => "XOAUTH2";

        public static string TestMailSender => AppSettingsStore.Instance.DeveloperDataFeedSettings.DiagnosticMailSender ?? string.Empty;

        public static string TestMailRecipient => AppSettingsStore.Instance.DeveloperDataFeedSettings.DiagnosticMailRecipient ?? string.Empty;
    }
}
