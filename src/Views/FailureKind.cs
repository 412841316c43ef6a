/*
 * Failure kinds, a message or an exception; Message is zero and the default.
 */
namespace Views
{
    public enum FailureKind
    {
        Message,
        Exception,
    }
}
