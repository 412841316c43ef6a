/*
 * Base for intraday data feeds: it tags them with the intraday data type and tracks activity with
 * a one-time latch created unset.
 */
using PortfolioManager.DataFeed.Core.Plugin;

public abstract class IntradayDataFeedBase : DataFeedInstance
{
    private readonly OneTimeLatch oneTimeLatch;

    public abstract void Stop();

    public IntradayDataFeedBase()
    {
        this.oneTimeLatch = new OneTimeLatch(false);
    }

    public static DataFeedDataType DataFeedDataType { get; } = DataFeedDataType.Intraday;

    public bool IsActive()
    {
        // IsActive is answered by calling Release on the latch.
        return this.oneTimeLatch.Release();
    }

    public void Reset()
    {
        // Reset calls TryAcquire on the latch.
        this.oneTimeLatch.TryAcquire();
    }
}
