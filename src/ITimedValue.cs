/// <summary>
/// Timed value that can be taken or reset, and recorded with start ticks, end ticks and a label.
/// </summary>
internal interface ITimedValue<T>
{
    T Take();
    void Reset();
    long GetStartTicks();
    long GetEndTicks();
    void Record(long startTicks, long endTicks, string label);
}
