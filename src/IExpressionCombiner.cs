/// <summary>
/// Combiner that evaluates a target value with argument values, or builds an expression from those
/// arguments.
/// </summary>
internal interface IExpressionCombiner
{
    FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments);
    FormulaExpression Create(FormulaValue[] arguments);
}
