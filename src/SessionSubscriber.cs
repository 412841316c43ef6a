/*
 * Forwards each attached session's AfterCommitNestedUnitOfWork event to DeliverEvent, and unhooks
 * the handler when the session is detached.
 */
using DevExpress.Xpo;

public sealed class SessionSubscriber : WeakEventManagerBase<SessionSubscriber, Session> {
    protected override void OnSourceAttached(Session session) { session.AfterCommitNestedUnitOfWork += this.DeliverEvent; }

    protected override void OnSourceDetached(Session session) { session.AfterCommitNestedUnitOfWork -= this.DeliverEvent; }
}
