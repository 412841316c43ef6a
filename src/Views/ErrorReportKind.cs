/*
 * Error report kinds, a plain message or an exception; ErrorMessage is zero.
 */
namespace Views
{
    public enum ErrorReportKind
    {
        ErrorMessage,
        Exception,
    }
}
