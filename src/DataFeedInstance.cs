/*
 * Base for event-driven data feeds. Subclasses implement Start, RequestHistoricalData and
 * ClearSubscriptions, and report through OnErrorRaised and OnStatusRaised, which hand a
 * DataFeedEventArgs to the handlers registered at that moment. The two handler lists are changed
 * without locks by compare-and-swap loops, so registration can race safely with raising on other
 * threads.
 */
using System;
using System.Threading;
using PortfolioManager.Core;
using PortfolioManager.DataFeed.Core.Plugin;

public abstract class DataFeedInstance : DataFeedBase
{
    /// <summary>
    /// Multicast list of error handlers, null while none are registered. The add and remove loops
    /// replace it as a whole and never edit it in place.
    /// </summary>
    private DataFeedEventHandler errorHandlers;

    private DataFeedEventHandler statusHandlers;

    public abstract void Start();

    public abstract void RequestHistoricalData(TickerKey tickerKey, SymbolBase symbol, DateTime dataIntervalStart,
        DateTime dataIntervalEnd);

    /// <summary>
    /// Drops every request made through RequestHistoricalData, before they are made anew.
    /// </summary>
    public abstract void ClearSubscriptions();

    public static UpdateMode DataFeedPluginType
    {
        // Static, so it is the same for every instance and cannot be overridden by a subclass.
        get { return UpdateMode.EventDriven; }
    }

    public void AddErrorHandler(DataFeedEventHandler a)
    {
        // The loop retries until CompareExchange installs the combined list over the exact
        // snapshot it was built from. If another thread swapped the field first, b receives that
        // newer list and the combine is redone on it.
        DataFeedEventHandler b = errorHandlers;
        DataFeedEventHandler o;
        do
        {
            o = b;
            DataFeedEventHandler combined = (DataFeedEventHandler)Delegate.Combine(o, a);
            b = Interlocked.CompareExchange(ref errorHandlers, combined, o);
        } while (!ReferenceEquals(b, o));
    }

    public void RemoveErrorHandler(DataFeedEventHandler a)
    {
        // Same loop as AddErrorHandler. Delegate.Remove leaves the list unchanged when a is
        // absent, and yields null when the last handler goes.
        DataFeedEventHandler b = errorHandlers;
        DataFeedEventHandler o;
        do
        {
            o = b;
            DataFeedEventHandler remaining = (DataFeedEventHandler)Delegate.Remove(o, a);
            b = Interlocked.CompareExchange(ref errorHandlers, remaining, o);
        } while (!ReferenceEquals(b, o));
    }

    public void AddStatusHandler(DataFeedEventHandler a)
    {
        DataFeedEventHandler b = statusHandlers;
        DataFeedEventHandler o;
        do
        {
            o = b;
            DataFeedEventHandler combined = (DataFeedEventHandler)Delegate.Combine(o, a);
            b = Interlocked.CompareExchange(ref statusHandlers, combined, o);
        } while (!ReferenceEquals(b, o));
    }

    public void RemoveStatusHandler(DataFeedEventHandler a)
    {
        DataFeedEventHandler b = statusHandlers;
        DataFeedEventHandler o;
        do
        {
            o = b;
            DataFeedEventHandler remaining = (DataFeedEventHandler)Delegate.Remove(o, a);
            b = Interlocked.CompareExchange(ref statusHandlers, remaining, o);
        } while (!ReferenceEquals(b, o));
    }

    protected virtual void OnErrorRaised(string reason)
    {
        // The field is read once into b so the null check and the invocation see the same list,
        // even if a handler is removed concurrently.
        DataFeedEventHandler b = errorHandlers;
        if (b != null)
        {
            DataFeedEventArgs o = new DataFeedEventArgs(DisableWhenMaxErrorsReached, MaxErrors, reason);
            b.Invoke(this, o);
        }
    }

    protected virtual void OnStatusRaised(string reason)
    {
        DataFeedEventHandler b = statusHandlers;
        if (b != null)
        {
            DataFeedEventArgs o = new DataFeedEventArgs(DisableWhenMaxErrorsReached, MaxErrors, reason);
            b.Invoke(this, o);
        }
    }

    public delegate void DataFeedEventHandler(object sender, DataFeedEventArgs e);
}
