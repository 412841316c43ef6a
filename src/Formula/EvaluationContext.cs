/// <summary>
/// The context one evaluation of a formula expression hands to the value converters and result
/// selectors (ValueConverter3, ResultSelector) along with the value being converted.
/// </summary>
public sealed class EvaluationContext
{
}
