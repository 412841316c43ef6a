/// <summary>
/// How an operation ended: with a result, with an error or exception, or refused (access denied,
/// a custom rule, a violated rule, or suspended).
/// </summary>
public enum ResultKind
{
    Success,
    Error,
    Exception,
    AccessDenied,
    CustomRuleProhibition,
    Suspended,
    ViolatedRule,
}
