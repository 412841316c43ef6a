using System;

/// <summary>Marks a block of code as a nested scope counted per thread</summary>
internal sealed class ThreadDepthScope2 : IDisposable
{
    private readonly bool _isUiTimelineEvent;
    private readonly bool _resetsUiTimelineEvent;
    private readonly int _previousEventReasonCode;

    /// <summary>Initializes a new instance of the ThreadDepthScope2 class</summary>
    /// <param name="isUiTimelineEvent">If set to true the block of code increases the nesting depth</param>
    /// <param name="resetsUiTimelineEvent">If set to true the nesting depth restarts at zero within the block and is restored afterwards</param>
    public ThreadDepthScope2(bool isUiTimelineEvent = true, bool resetsUiTimelineEvent = false)
    {
        _isUiTimelineEvent = isUiTimelineEvent;
        _resetsUiTimelineEvent = resetsUiTimelineEvent;

        if (_resetsUiTimelineEvent)
        {
            // Saving before resetting lets Dispose restore the outer depth, e.g. depth 3 becomes
            // 0, then 1 inside, and 3 again afterwards.
            _previousEventReasonCode = _uiTimelineEventReasonCodeCounter;
            _uiTimelineEventReasonCodeCounter = 0;
        }
        if (_isUiTimelineEvent)
        {
            // Runs after any reset, so a resetting scope that also counts starts at depth 1.
            _uiTimelineEventReasonCodeCounter++;
        }
    }

    /// <summary>Leaves the scope and restores the nesting depth</summary>
    public void Dispose()
    {
        // Steps run in reverse of the constructor: decrement first, then restore the saved depth.
        if (_isUiTimelineEvent)
        {
            _uiTimelineEventReasonCodeCounter--;
        }
        if (_resetsUiTimelineEvent)
        {
            _uiTimelineEventReasonCodeCounter = _previousEventReasonCode;
        }
    }

    /// <summary>
    /// Thread static, so each thread keeps its own depth starting at zero; scopes must be disposed
    /// on the thread that created them.
    /// </summary>
    [ThreadStatic] private static int _uiTimelineEventReasonCodeCounter;

    /// <summary>Gets a value which is true if the calling code block runs within a scope</summary>
    public static bool IsTracking()
    {
        return _uiTimelineEventReasonCodeCounter > 0;
    }

    /// <summary>Gets current number of the nested scopes</summary>
    public static int GetDepth()
    {
        return _uiTimelineEventReasonCodeCounter;
    }

    /// <summary>Sets number of nested scopes</summary>
    public static void SetDepth(int reasonCode)
    {
        _uiTimelineEventReasonCodeCounter = reasonCode;
    }
}
