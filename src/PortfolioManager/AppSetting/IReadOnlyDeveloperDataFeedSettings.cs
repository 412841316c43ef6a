/*
 * Read-only developer settings: command execution intervals for the data feed and its engine, the
 * engine's database save interval, and the diagnostic mail sender and recipient.
 */
namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyDeveloperDataFeedSettings
    {
        int DataFeedCommandExecutionInterval { get; }
        int DataFeedEngineCommandExecutionInterval { get; }
        int DataFeedEngineSaveDataToDatabaseInterval { get; }
        string DiagnosticMailSender { get; }
        string DiagnosticMailRecipient { get; }
    }
}
