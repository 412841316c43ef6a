/// <summary>
/// Weak event manager that passes an XPO Session's ObjectDeleting event on to listeners,
/// subscribing DeliverEvent on attach and removing it on detach.
/// </summary>
public sealed class ObjectDeletingBinder :
   WeakEventManagerBase<ObjectDeletingBinder, DevExpress.Xpo.Session> {
   
   protected override void OnSourceAttached(DevExpress.Xpo.Session session) {
      session.ObjectDeleting += DeliverEvent;
   }
   
   protected override void OnSourceDetached(DevExpress.Xpo.Session session) {
      session.ObjectDeleting -= DeliverEvent;
   }
}
