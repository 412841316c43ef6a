/*
 * Wraps a delegate as a formula function: Invoke hands only the input value to the delegate and
 * ignores the arguments array.
 */
using System;

internal sealed class TransformFunction : FunctionBase
{
    private readonly Func<FormulaValue, FormulaValue> transform;

    public TransformFunction(Context context, Func<FormulaValue, FormulaValue> transform)
        : base(context, null, null, false)
    {
        this.transform = transform;
    }

    public override FormulaValue Invoke(FormulaValue value, FormulaValue[] arguments)
    {
        return this.transform(value);
    }
}
