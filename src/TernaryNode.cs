/// <summary>
/// Expression node holding a condition and expressions for true and false.
/// </summary>
internal sealed class TernaryNode : FieldExpression {
    public FieldExpression Condition;
    public FieldExpression WhenTrue;
    public FieldExpression WhenFalse;
}
