/*
 * Tracks commits of sessions and their nested units of work, with a set of sessions marked clean
 * on commit and a parent-to-child map filled as nested units commit. When a non-nested session
 * commits, registered listeners are notified unless its mapped child is not clean. After that, the
 * chain below the session is unmarked and unhooked. Nothing happens for a session until
 * TrackSession hooks it.
 */
using System;
using System.Timers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.Versioning;
using System.Security.Principal;

public sealed class NestedSessionTracker
{
    /// <summary>
    /// Keyed by parent session and valued by the nested unit whose commit first hooked that parent;
    /// later children of the same parent are not recorded.
    /// </summary>
    private readonly Dictionary<Session, Session> _parentNestedDictionary;
    private readonly HashSet<Session> _clean;
    private EventHandler _nestedUnitOfWorkDirtied;

    public NestedSessionTracker()
    {
        _parentNestedDictionary = new Dictionary<Session, Session>();
        _clean = new HashSet<Session>();
    }

    public void TrackSession(Session session)
    {
        session.AfterCommitTransaction += onAfterCommitTransaction;
    }

    private void onAfterCommitTransaction(object sender, SessionManipulationEventArgs e)
    {
        HandleCleanliness(e.Session);

        if (e.Session is NestedUnitOfWork subordinateUow)
        {
            // Hooking each parent only once stops later children of the same parent from adding
            // the handler again.
            if (!_parentNestedDictionary.ContainsKey(subordinateUow.Parent))
            {
                subordinateUow.Parent.AfterCommitTransaction += new SessionManipulationEventHandler(onAfterCommitTransaction);
                _parentNestedDictionary.Add(subordinateUow.Parent, subordinateUow);
            }
        }
        else
        {
            if (IsNestedUpdateDirtyColumnEvent(e.Session))
                NestedUnitOfWorkModified(sender, e);

            HandleDirtiness(e.Session);
        }
    }

    private bool IsNestedUpdateDirtyColumnEvent(Session session)
    {
        // Example: root R maps to child N, and N committed last, so N is clean and the event fires
        // when R commits. A session with no mapped child also returns true.
        if (_parentNestedDictionary.TryGetValue(session, out var dataSource))
            return _clean.Contains(dataSource);

        return true;
    }

    private void HandleCleanliness(Session session)
    {
        _clean.Add(session);

        while (session is NestedUnitOfWork subordinateSession)
        {
            session = subordinateSession.Parent;
            _clean.Remove(session);
        }
    }

    private void HandleDirtiness(Session session)
    {
        Session currentSession = session;
        _clean.Remove(currentSession);
        // Walks down the parent-to-child chain and unmarks each child.
        while (_parentNestedDictionary.TryGetValue(currentSession, out currentSession))
            _clean.Remove(currentSession);

        currentSession = session;
        // The second walk drops each chain entry and unhooks its key, so the next nested commit
        // registers the parent again.
        while (_parentNestedDictionary.TryGetValue(currentSession, out var parentSession))
        {
            currentSession.AfterCommitTransaction -= onAfterCommitTransaction;
            _parentNestedDictionary.Remove(currentSession);

            currentSession = parentSession;
        }
    }

    private void NestedUnitOfWorkModified(object sender, EventArgs e)
    {
        _nestedUnitOfWorkDirtied?.Invoke(sender, e);
    }

    public void AddChangeHandler(EventHandler listener)
    {
        EventHandler newEventHandler;
        EventHandler expectedEventHandler;
        EventHandler currentEventHandler = _nestedUnitOfWorkDirtied;

        do
        {
            expectedEventHandler = currentEventHandler;
            newEventHandler = (EventHandler)Delegate.Combine(expectedEventHandler, listener);

            // CompareExchange stores the combined delegate only if the field still holds the value
            // that was read; if another thread changed it, the loop retries with the new value.
            currentEventHandler = System.Threading.Interlocked.CompareExchange(ref _nestedUnitOfWorkDirtied, newEventHandler, expectedEventHandler);
        } while (!ReferenceEquals(currentEventHandler, expectedEventHandler));
    }

    public void RemoveChangeHandler(EventHandler listener)
    {
        EventHandler newEventHandler;
        EventHandler expectedEventHandler;
        EventHandler currentEventHandler = _nestedUnitOfWorkDirtied;

        do
        {
            expectedEventHandler = currentEventHandler;
            // Uses the same retry loop as adding; removing a listener that is not present leaves
            // the delegate unchanged.
            newEventHandler = (EventHandler)Delegate.Remove(expectedEventHandler, listener);

            currentEventHandler = System.Threading.Interlocked.CompareExchange(ref _nestedUnitOfWorkDirtied, newEventHandler, expectedEventHandler);
        } while (!ReferenceEquals(currentEventHandler, expectedEventHandler));
    }
}
