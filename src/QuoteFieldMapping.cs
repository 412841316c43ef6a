/*
 * Holds a quote field kind with left and right operand expressions.
 */
#pragma warning disable CS1591

internal sealed class QuoteFieldMapping : FieldExpression
{
    public QuoteField FieldKind;
    public FieldExpression LeftOperand;
    public FieldExpression RightOperand;
}

#pragma warning restore CS1591
