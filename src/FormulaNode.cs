/// <summary>
/// A decimal number object of the runtime: an object that holds a primitive decimal (the decimal
/// prototype, FormulaFunctions, is one, holding 0).
/// </summary>
internal class FormulaNode : FormulaExpression, IExpressionSource
{
    private FormulaValue primitiveValue = FormulaValue.Undefined;

    public FormulaNode(Context context)
        : base(context)
    {
    }

    public override string GetName()
    {
        return "Decimal";
    }

    public FormulaValue GetPrimitiveValue() => primitiveValue;

    public void SetValue(FormulaValue value)
    {
        primitiveValue = value;
    }

    ExpressionDefinition IExpressionSource.GetDefinition() => ExpressionDefinition.Decimal;

    FormulaValue IExpressionSource.GetValue() => primitiveValue;
}
