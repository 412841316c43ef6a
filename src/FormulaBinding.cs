/// <summary>
/// Mutable record that ties a named expression string to a date span and an index array.
/// </summary>
public sealed class FormulaBinding
{
    public DateSpan Span;
    public int[] Indices;
    public string Name;
    public string Expression;
}
