/// <summary>
/// Holds two DateRange references fixed at construction and hands each back as given, without
/// copying or checking them.
/// </summary>
public sealed class RangePair
{
    private readonly DateRange _FirstRange;
    private readonly DateRange _SecondRange;

    public RangePair(DateRange firstRange, DateRange secondRange)
    {
        _FirstRange = firstRange;
        _SecondRange = secondRange;
    }

    public DateRange FirstRange()
    {
        return _FirstRange;
    }

    public DateRange SecondRange()
    {
        return _SecondRange;
    }
}
