/*
 * Wraps one model object from an observed collection and turns the collection's add, remove and
 * change events into events about that object alone. The constructor registers three weak
 * listeners on the collection, and each handler forwards an event only when its value is the
 * wrapped instance itself, compared by reference. GetItems reads a deferred value whose factory
 * copies the collection's database objects into a read-only list. Refresh reloads only the wrapped
 * object.
 */
using PortfolioManager.DatabaseModel;
using System.Collections.ObjectModel;
using System.Linq;

public sealed class ObservedModelObject<ParentObjectT, ObjectT> : ModelEventSourceBase<ParentObjectT, ObjectT>
    where ParentObjectT : ModelObjectBase
    where ObjectT : ParentObjectT {
    #region Instance Fields
    private readonly IObjectCollection<ParentObjectT> mCollection;
    private readonly ObjectT mModelObject;
    private readonly WeakEventListener<ValueEventArgs<ParentObjectT>> mAddedListener;
    private readonly WeakEventListener<ValueEventArgs<ParentObjectT>> mRemovedListener;
    private readonly WeakEventListener<ValueEventArgs<ParentObjectT>> mChangedListener;
    private readonly DeferredValue<ReadOnlyCollection<ParentObjectT>> mItems;
    #endregion

    #region Constructors
    public ObservedModelObject(IObjectCollection<ParentObjectT> collection, ObjectT modelObject) {
        mCollection = collection;
        mModelObject = modelObject;
        // LoadItems is handed over as a factory rather than called here.
        mItems = new DeferredValue<ReadOnlyCollection<ParentObjectT>>(LoadItems);
        mAddedListener = new WeakEventListener<ValueEventArgs<ParentObjectT>>(OnCollectionItemAdded);
        mRemovedListener = new WeakEventListener<ValueEventArgs<ParentObjectT>>(OnCollectionItemRemoved);
        mChangedListener = new WeakEventListener<ValueEventArgs<ParentObjectT>>(OnCollectionItemChanged);
        // Subscription comes last because StartListening passes the three listener fields to the
        // managers; calling it before they are assigned would register null listeners.
        StartListening();
    }
    #endregion

    #region Overrides
    public override void Refresh() {
        // Only the wrapped object is reloaded; mItems is left as it is.
        mModelObject.Reload2();
    }

    public override ObjectT Current() {
        return mModelObject;
    }

    public override ReadOnlyCollection<ParentObjectT> GetItems() {
        return mItems.Value;
    }

    public override IDataSession GetDataSession() {
        return mCollection.GetSession();
    }
    #endregion

    #region Instance Methods
    private void StartListening() {
        // Each of the three manager types is paired with a different listener, and all three
        // register on the same collection.
        WeakEventManagerBase<DeliverySubscriber<ParentObjectT>, IObjectEvents<ParentObjectT>>.AddListener(mCollection, mAddedListener);
        WeakEventManagerBase<EventSubscriber<ParentObjectT>, IObjectEvents<ParentObjectT>>.AddListener(mCollection, mRemovedListener);
        WeakEventManagerBase<ModelEventRelay<ParentObjectT>, IObjectEvents<ParentObjectT>>.AddListener(mCollection, mChangedListener);
    }

    private void OnCollectionItemAdded(object sender, ValueEventArgs<ParentObjectT> e) {
        // Reference comparison means an equal but distinct instance is ignored, so events for
        // other objects in the collection never reach this wrapper's subscribers.
        if (ReferenceEquals(mModelObject, e.GetValue())) {
            OnAdded(mModelObject);
        }
    }

    private void OnCollectionItemRemoved(object sender, ValueEventArgs<ParentObjectT> e) {
        if (ReferenceEquals(mModelObject, e.GetValue())) {
            OnRemoved(mModelObject);
        }
    }

    private void OnCollectionItemChanged(object sender, ValueEventArgs<ParentObjectT> e) {
        if (ReferenceEquals(mModelObject, e.GetValue())) {
            OnChanged(mModelObject);
        }
    }

    private ReadOnlyCollection<ParentObjectT> LoadItems() {
        // ToList copies the objects present at the time of the call, so later changes to the
        // collection do not appear in the returned list.
        return mCollection.DatabaseModelObjectCollection.ToList().AsReadOnly();
    }
    #endregion
}
