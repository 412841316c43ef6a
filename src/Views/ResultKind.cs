/*
 * Result kinds, a value or an error; Value is the default.
 */
namespace Views
{
    public enum ResultKind
    {
        Value,
        Error,
    }
}
