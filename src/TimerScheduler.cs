/*
 * Runs a callback on a periodic timer, but only while not paused and, when trading windows are
 * given, only while the current time in the given zone falls inside at least one window. The
 * scheduler starts suppressed, so nothing reaches the callback until Resume is called. Each tick
 * runs through the same lock that Pause, Resume and Dispose enter. The first tick fires after 100
 * ms, then once every interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

public sealed class TimerScheduler : IDisposable
{
    private bool disposed = false; //To detect redundant calls
    private readonly SyncLockRunner syncLock = new SyncLockRunner();
    /// <summary>
    /// Starts true, so ticks are ignored until Resume clears it.
    /// </summary>
    private bool suppressed = true;
    private Timer timer = null;
    private readonly TimeZoneInfo timeZone;
    private readonly ResultList<TradingWindow> windows;

    public TimerScheduler(TimerCallback callback, Object state, long refreshIntervallInMs, TimeZoneInfo timeZone, IEnumerable<TradingWindow> tradingWindows)
    {
        this.timeZone = timeZone;
        this.windows = new ResultList<TradingWindow>(tradingWindows);
        this.CreateTimer(callback, state, refreshIntervallInMs);
    }

    /// <summary>
    /// Uses the local zone and an empty window list, which IsInsideWindow treats as always open.
    /// </summary>
    public TimerScheduler(TimerCallback callback, Object state, long refreshIntervallInMs)
        : this(callback, state, refreshIntervallInMs, TimeZoneInfo.Local, new TradingWindow[0])
    {
    }

    private void CreateTimer(TimerCallback callback, Object state, long refreshIntervallInMs)
    {
        var timerEventHandler = new TimerCallback((obj) =>
        {
            this.syncLock.TryRunExclusive(() =>
            {
                // Both conditions are checked on every tick, so leaving a window stops calls
                // without pausing.
                if (this.IsInsideWindow() && !this.suppressed)
                {
                    callback(obj);
                }
            });
        });
        this.timer = new Timer(timerEventHandler, state, 100, refreshIntervallInMs);
    }

    private bool IsInsideWindow()
    {
        // With no windows the time check is skipped and the result is true.
        if (this.windows.Count > 0)
        {
            var zoneTime = TimeZoneInfo.ConvertTime(System.DateTime.Now, this.timeZone);

            // True if any window contains the zone time; overlapping windows need no special
            // handling.
            return this.windows.Select(x => x.Contains(zoneTime)).Where(x => x).Any();
        }
        return true;
    }

    public void Pause()
    {
        this.ThrowIfDisposed();

        using (this.syncLock.EnterLock()) this.suppressed = true;
    }

    public void Resume()
    {
        this.ThrowIfDisposed();

        using (this.syncLock.EnterLock()) this.suppressed = false;
    }

    private void ThrowIfDisposed()
    {
        if (this.disposed) throw new ObjectDisposedException(this.GetType().FullName);
    }

    //This code added to correctly implement the disposable pattern.
    public void Dispose()
    {
        this.Dispose(true);

        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (!this.disposed)
        {
            if (disposing)
            {
                // The timer is disposed while holding the lock that ticks also use.
                using (this.syncLock.EnterLock()) this.timer.Dispose();
            }
            this.disposed = true;
        }
    }
}
