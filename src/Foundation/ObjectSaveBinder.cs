/// <summary>
/// Forwards Session.ObjectSaved through weak events, so listeners do not keep the session alive.
/// </summary>
public sealed class ObjectSaveBinder :
   WeakEventManagerBase<ObjectSaveBinder, DevExpress.Xpo.Session> {

   protected override void OnSourceAttached(DevExpress.Xpo.Session session) {
      session.ObjectSaved += DeliverEvent;
   }

   protected override void OnSourceDetached(DevExpress.Xpo.Session session) {
      session.ObjectSaved -= DeliverEvent;
   }
}
