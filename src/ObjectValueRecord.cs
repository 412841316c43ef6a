/// <summary>
/// Holds a value, its text, a flag and metadata; the source name is Value.ToString().
/// </summary>
internal sealed class ObjectValueRecord : FieldExpression, INamedSource
{
	public object Value;

	public string Text;

	public bool IsFlagged;

	public FormulaValue Metadata;

	public string GetSourceName()
	{
		return Value.ToString();
	}
}
