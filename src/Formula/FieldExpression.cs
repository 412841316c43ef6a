/// <summary>
/// An expression node of a parsed formula tree (the statement nodes derive from ExpressionLeaf).
/// </summary>
public class FieldExpression : ComponentBase
{
}
