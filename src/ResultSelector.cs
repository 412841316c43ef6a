/// <summary>
/// Delegate that converts a source object within an evaluation context.
/// </summary>
internal delegate ConvertedValue ResultSelector(object source, EvaluationContext context);
