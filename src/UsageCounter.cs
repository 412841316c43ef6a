using System.Threading;

/// <summary>
/// Counts the active and total uses and releases a latch when the last use ends.
/// </summary>
public sealed class UsageCounter
{
    /// <summary>
    /// The latch.
    /// </summary>
    private readonly OneTimeLatch m_latch;

    /// <summary>
    /// Defines whether a leaving use may keep the latch.
    /// </summary>
    private readonly bool m_allowKeepLatched;

    /// <summary>
    /// The number of active uses.
    /// </summary>
    private int m_activeCount;

    /// <summary>
    /// The total number of uses.
    /// </summary>
    private int m_totalCount;

    /// <summary>
    /// Constructs the counter.
    /// </summary>
    /// <param name="allowKeepLatched">Whether a leaving use may keep the latch.</param>
    public UsageCounter(bool allowKeepLatched)
    {
        m_latch = new OneTimeLatch(false);
        m_activeCount = 0;
        m_allowKeepLatched = allowKeepLatched;
    }

    /// <summary>
    /// Gets the total number of uses.
    /// </summary>
    public int GetTotalCount()
    {
        return m_totalCount;
    }

    /// <summary>
    /// Tries to acquire the latch.
    /// </summary>
    public bool CanProceed()
    {
        return m_latch.TryAcquire();
    }

    /// <summary>
    /// Releases the latch.
    /// </summary>
    public bool IsBlocked()
    {
        return m_latch.Release();
    }

    /// <summary>
    /// Enters a use.
    /// </summary>
    public void Enter()
    {
        // The total only ever grows, while the active count is decremented again by Exit.
        Interlocked.Increment(ref m_totalCount);
        Interlocked.Increment(ref m_activeCount);
    }

    /// <summary>
    /// Leaves a use.
    /// </summary>
    /// <param name="keepLatched">Whether the latch should be kept.</param>
    public void Exit(bool keepLatched)
    {
        // Only the use that brings the active count to zero goes on to release the latch; earlier
        // leavers return here.
        if (Interlocked.Decrement(ref m_activeCount) != 0)
        {
            return;
        }

        // Keeping the latch needs both the constructor flag and the leaving caller's request;
        // either one alone does not keep it.
        if (m_allowKeepLatched && keepLatched)
        {
            return;
        }

        m_latch.Release();
    }

    /// <summary>
    /// Ends the use of a finished request; a failed one keeps the latch where allowed.
    /// </summary>
    public void SetCompleted(bool succeeded)
    {
        Exit(!succeeded);
    }
}
