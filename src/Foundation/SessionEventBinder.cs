/// <summary>
/// Forwards the session's before-commit notification (IDataSession.AddSessionListener) through weak
/// events, so listeners do not keep the session alive.
/// </summary>
public sealed class SessionEventBinder : WeakEventManagerBase<SessionEventBinder, IDataSession> {
    protected override void OnSourceAttached(IDataSession session) { session.AddSessionListener(this.DeliverEvent); }

    protected override void OnSourceDetached(IDataSession session) { session.RemoveSessionListener(this.DeliverEvent); }
}
