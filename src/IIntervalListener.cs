/// <summary>
/// Listener that is told when the quote interval changes.
/// </summary>
public interface IIntervalListener
{
    void OnIntervalChanged(QuoteInterval interval);
}
