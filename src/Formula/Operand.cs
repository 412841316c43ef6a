/// <summary>
/// The left operand of a binary expression node (BinaryNode.Left): an expression whose value the
/// operator reads first.
/// </summary>
public class Operand : FieldExpression
{
}
