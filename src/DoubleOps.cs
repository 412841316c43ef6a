using System;

/// <summary>
/// A number object of the formula runtime: an object that holds a primitive number (the number
/// prototype is one, holding 0).
/// </summary>
internal class DoubleOps : FormulaExpression, IExpressionSource
{
    private FormulaValue primitiveValue = FormulaValue.Undefined;

    public DoubleOps(Context context)
        : base(context)
    {
    }

    public override string GetName()
    {
        return "Number";
    }

    ExpressionDefinition IExpressionSource.GetDefinition() => ExpressionDefinition.Double;

    FormulaValue IExpressionSource.GetValue() => primitiveValue;

    /// <summary>
    /// The number held; undefined until one is set.
    /// </summary>
    public FormulaValue GetPrimitiveValue()
    {
        return primitiveValue;
    }

    public void SetPrimitiveValue(FormulaValue value)
    {
        primitiveValue = value;
    }

    /// <summary>
    /// True when the sign bit is set, so -0.0 is negative and +0.0 is not, although the two compare
    /// equal.
    /// </summary>
    public static bool IsNegative(double value)
    {
        return BitConverter.DoubleToInt64Bits(value) < 0;
    }
}
