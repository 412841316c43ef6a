/*
 * Relays a session's AfterCommitTransaction to weak listeners, subscribing when a session attaches
 * and unsubscribing when it detaches.
 */
using DevExpress.Xpo;

public sealed class SessionEventSubscriber : WeakEventManagerBase<SessionEventSubscriber, Session>
{
	protected override void OnSourceAttached(Session session)
	{
		session.AfterCommitTransaction += DeliverEvent;
	}

	protected override void OnSourceDetached(Session session)
	{
		session.AfterCommitTransaction -= DeliverEvent;
	}
}
