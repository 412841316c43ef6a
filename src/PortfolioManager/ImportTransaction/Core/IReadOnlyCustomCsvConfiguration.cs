/*
 * Read-only CSV parsing options: leading lines to skip, comment and quote characters, header
 * presence, quote handling and the delimiter string.
 */
namespace PortfolioManager.ImportTransaction.Core
{
    public interface IReadOnlyCustomCsvConfiguration
    {
        int NumberOfLinesToSkip { get; }
        bool AllowComments { get; }
        char Comment { get; }
        bool HasHeaderRecord { get; }
        string Delimiter { get; }
        char Quote { get; }
        bool IgnoreQuotes { get; }
    }
}
