/// <summary>
/// Forwards the session's after-commit notification (IDataSession.AddSessionChangeListener) through
/// weak events, so listeners do not keep the session alive.
/// </summary>
public sealed class SessionChangeBinder : WeakEventManagerBase<SessionChangeBinder, IDataSession> {
    protected override void OnSourceAttached(IDataSession session) { session.AddSessionChangeListener(this.DeliverEvent); }

    protected override void OnSourceDetached(IDataSession session) { session.RemoveSessionChangeListener(this.DeliverEvent); }
}
