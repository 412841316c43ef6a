/// <summary>
/// Validation item kinds, a condition or a message; Condition is the default.
/// </summary>
public enum ValidationItemKind
{
    Condition,
    Message,
}
