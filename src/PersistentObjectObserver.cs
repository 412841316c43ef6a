using PortfolioManager.DatabaseModel;
using System;
using System.ComponentModel;
using DevExpress.Xpo;

/// <summary>
/// Tracks one persistent object through weak listeners, so the observer does not keep the object or
/// session alive.
/// </summary>
public sealed class PersistentObjectObserver<T0> : ObjectObserverBase<T0>
    where T0 : ModelObjectBase, INotifyPropertyChanged {
    private readonly IDataSession session;
    private readonly T0 modelObject;
    private readonly WeakEventListener<PropertyChangedEventArgs> propertyChangedListener;
    private readonly WeakEventListener<ObjectManipulationEventArgs> objectDeletingListener;
    private readonly WeakEventListener<ObjectManipulationEventArgs> objectSavedListener;
    private readonly WeakEventListener<ValueEventArgs<IDataSession>> sessionChangingListener;
    private readonly WeakEventListener<ValueEventArgs<IDataSession>> sessionChangedListener;

    public PersistentObjectObserver(IDataSession session, T0 modelObject) {
        this.session = session;
        this.modelObject = modelObject;
        // Any property change other than UpdatedAt itself stamps the local time on the object.
        this.propertyChangedListener = new WeakEventListener<PropertyChangedEventArgs>((sender, e) => { if (e.PropertyName != nameof(ModelObjectBase.UpdatedAt)) this.modelObject.UpdatedAt = DateTime.Now; });
        this.objectDeletingListener = new WeakEventListener<ObjectManipulationEventArgs>(OnObjectDeleting);
        this.objectSavedListener = new WeakEventListener<ObjectManipulationEventArgs>(OnObjectSaved);
        this.sessionChangingListener = new WeakEventListener<ValueEventArgs<IDataSession>>(OnSessionChanging);
        this.sessionChangedListener = new WeakEventListener<ValueEventArgs<IDataSession>>(OnSessionChanged);
        Subscribe();
    }

    private void Subscribe() {
        SubscribePropertyChanged();
        // Deleting and saving are watched on a unit of work created here, separate from the one
        // used in the saved handler.
        WeakEventManagerBase<ObjectDeletingBinder, Session>.AddListener(GetSession().CreateUnitOfWork(), objectDeletingListener);
        WeakEventManagerBase<ObjectSaveBinder, Session>.AddListener(GetSession().CreateUnitOfWork(), objectSavedListener);
        WeakEventManagerBase<SessionEventBinder, IDataSession>.AddListener(GetSession(), sessionChangingListener);
        WeakEventManagerBase<SessionChangeBinder, IDataSession>.AddListener(GetSession(), sessionChangedListener);
    }

    private void SubscribePropertyChanged() {
        WeakEventManagerBase<ObjectSource, INotifyPropertyChanged>.AddListener(modelObject, propertyChangedListener);
    }


    private void UnsubscribePropertyChanged() {
        WeakEventManagerBase<ObjectSource, INotifyPropertyChanged>.RemoveListener(modelObject, propertyChangedListener);
    }


    private void OnObjectDeleting(object sender, ObjectManipulationEventArgs e)
    {
        // Matches by reference, so only this exact instance triggers the notification.
        if (e.Object == modelObject)
        {

            OnObjectDeleted(modelObject);
        }
    }

    private void OnObjectSaved(object sender, ObjectManipulationEventArgs e)
    {
        if (modelObject == e.Object)
        {
            // An object the unit of work still reports as new is announced as created, otherwise
            // as updated.
            if (session.CreateUnitOfWork().IsNewObject(modelObject))
            {
                OnObjectCreated(modelObject);
                return;
            }

            OnObjectUpdated(modelObject);
        }
    }

    /// <summary>
    /// Property listening is dropped while the session switches and restored after, so changes
    /// during the switch do not stamp the update time.
    /// </summary>
    private void OnSessionChanging(object sender, ValueEventArgs<IDataSession> e) {
        UnsubscribePropertyChanged();
    }

    private void OnSessionChanged(object sender, ValueEventArgs<IDataSession> e) {
        SubscribePropertyChanged();
    }

    public override void Release() {
        modelObject.Delete();

    }

    public override T0 GetModelObject() => this.modelObject;

    public override IDataSession GetSession() => this.session;
}
