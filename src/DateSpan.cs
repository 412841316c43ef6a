/// <summary>
/// Span between a start and an end grid position, tagged with a unit string.
/// </summary>
public sealed class DateSpan {
    public GridPosition Start;
    public GridPosition End;
    public string Unit;
}
