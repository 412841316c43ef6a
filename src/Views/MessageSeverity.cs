/*
 * Message severities with Info as 0, Error as 1 and Warning as 2, so comparing the numbers puts
 * Error below Warning.
 */
namespace Views
{
    public enum MessageSeverity
    {
        Info,
        Error,
        Warning,
    }
}
