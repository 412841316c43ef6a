/*
 * Severity of a message: Info, Warning or Error.
 */
namespace PortfolioManager.Core
{
    public enum MessageType
    {
        Info,
        Warning,
        Error
    }
}
