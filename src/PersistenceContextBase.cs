/*
 * Owns one XPO UnitOfWork and hands out collection, query, child and object views built on it. The
 * constructor hooks the unit of work's before- and after-commit events and re-raises them as two
 * session events, which handlers join through the IDataSession add and remove methods. Every
 * factory method checks the disposed flag first, and disposal releases the unit of work once and
 * then sets the flag.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using System;
using System.Linq;

public abstract class PersistenceContextBase : IDisposable, IDataSession {
    #region Instance Fields
    private bool mIsDisposed;
    /// <summary>
    /// Supplied by the caller but disposed by DisposeResources, so this context ends its lifetime.
    /// </summary>
    private readonly UnitOfWork mUnitOfWork;
    private EventHandler<ValueEventArgs<IDataSession>> mSavedChanges;
    private EventHandler<ValueEventArgs<IDataSession>> mCommittedChanges;
    #endregion

    #region Constructors

    protected PersistenceContextBase(UnitOfWork unitOfWork) {
        mUnitOfWork = unitOfWork;

        // CreateUnitOfWork only returns the stored field and creates nothing, so every call in
        // this constructor refers to the same instance.
        CreateUnitOfWork().BeforeCommitTransaction += (o, e) => {
            // Only commits of this exact session are re-raised; an event reporting any other
            // session is dropped.
            if (CreateUnitOfWork() == e.Session) {
                // Listeners receive this context as the event value, not the XPO session.
                this.RaiseBeforeCommit(this, new ValueEventArgs<IDataSession>(this));
            }
        };

        CreateUnitOfWork().AfterCommitTransaction += (o, e) => {
            if (CreateUnitOfWork() == e.Session) {
                this.RaiseAfterCommit(this, new ValueEventArgs<IDataSession>(this));
            }
        };
    }
    #endregion

    #region Abstract Members
    public abstract bool HasChanges();

    public abstract void Refresh();
    #endregion

    #region Properties

    public UnitOfWork CreateUnitOfWork() {
        return mUnitOfWork;
    }
    #endregion

    #region Event Raising

    protected virtual void RaiseBeforeCommit(object sender, ValueEventArgs<IDataSession> e) {
        // An override that skips the base call stops the registered handlers from running.
        mSavedChanges?.Invoke(sender, e);
    }

    protected virtual void RaiseAfterCommit(object sender, ValueEventArgs<IDataSession> e) {
        mCommittedChanges?.Invoke(sender, e);
    }
    #endregion

    #region Instance Methods

    /// <summary>
    /// Each call builds a new UnitOfWorkScope over this context; nothing is cached.
    /// </summary>
    public INestedSession GetSettings() {
        ThrowIfDisposed();
        return new UnitOfWorkScope(this);
    }

    public IObjectCollection<T> GetCollection<T>() where T : ModelObjectBase {
        ThrowIfDisposed();
        return new PortfolioCollection<T>(this);
    }

    /// <summary>
    /// The criteria factory is passed on uninvoked; PortfolioCollection decides when to call it
    /// with a unit of work.
    /// </summary>
    public IObjectCollection<T> GetCollection<T>(Func<UnitOfWork, CriteriaOperator> criteria)
        where T : ModelObjectBase {
        ThrowIfDisposed();
        return new PortfolioCollection<T>(this, criteria);
    }

    /// <summary>
    /// The adapter takes the unit of work and an XPQuery and returns the IQueryable to use; it too
    /// is passed on uninvoked.
    /// </summary>
    public IObjectCollection<T> GetCollection<T>(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> adapter)
        where T : ModelObjectBase {
        ThrowIfDisposed();
        return new PortfolioCollection<T>(this, adapter);
    }

    /// <summary>
    /// Unlike GetChildSource, no scope is created: the returned wrapper works on parentCollection
    /// directly and uses this context only for the disposed check.
    /// </summary>
    public IReadOnlyModelCollection<ParentObjectT, ObjectT> GetChildCollection<ParentObjectT, ObjectT>(
        IObjectCollection<ParentObjectT> parentCollection,
        ObjectT parentObject)
        where ParentObjectT : ModelObjectBase
        where ObjectT : ParentObjectT {
        ThrowIfDisposed();
        return new ObservedModelObject<ParentObjectT, ObjectT>(parentCollection, parentObject);
    }

    public IObjectSet<T> CreateQuery<T>(IObjectCollection<T> collection)
        where T : ModelObjectBase {
        ThrowIfDisposed();
        // A new scope is created per call, so two queries never share one.
        return new FilteredCollection<T>(new UnitOfWorkScope(this), collection);
    }

    public IModelSource<ParentObjectT, ObjectT> GetChildSource<ParentObjectT, ObjectT>(
        IObjectCollection<ParentObjectT> parentCollection,
        ObjectT parentObject)
        where ParentObjectT : ModelObjectBase
        where ObjectT : ParentObjectT {
        ThrowIfDisposed();
        return new NestedObjectView<ParentObjectT, ObjectT>(new UnitOfWorkScope(this), parentCollection, parentObject);
    }

    public IPersistentObjectSet<T> CreateObjectWrapper<T>(T modelObject)
        where T : ModelObjectBase {
        ThrowIfDisposed();
        return new PersistentObjectObserver<T>(this, modelObject);
    }
    #endregion

    #region Interface: IDataSession
    /// <summary>Registers a handler that is raised before the unit of work commits a transaction.</summary>
    public void AddSessionListener(EventHandler<ValueEventArgs<IDataSession>> handler) {
        mSavedChanges += handler;
    }

    /// <summary>
    /// Removing a handler that was never added leaves the delegate unchanged.
    /// </summary>
    public void RemoveSessionListener(EventHandler<ValueEventArgs<IDataSession>> handler) {
        mSavedChanges -= handler;
    }

    /// <summary>Registers a handler that is raised after the unit of work has committed a transaction.</summary>
    public void AddSessionChangeListener(EventHandler<ValueEventArgs<IDataSession>> handler) {
        mCommittedChanges += handler;
    }

    public void RemoveSessionChangeListener(EventHandler<ValueEventArgs<IDataSession>> handler) {
        mCommittedChanges -= handler;
    }
    #endregion

    #region Disposable Implementation
    /// <summary>
    /// The runtime type name is used, so the exception names the concrete subclass.
    /// </summary>
    protected virtual void ThrowIfDisposed() {
        if (mIsDisposed) {
            throw new ObjectDisposedException(GetType().FullName);
        }
    }

    public void Dispose() {
        DisposeResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The flag makes repeated Dispose calls harmless, because the unit of work is disposed only on
    /// the first call; with disposing false the unit of work is skipped and only the flag is set.
    /// </summary>
    protected virtual void DisposeResources(bool disposing) {
        if (!mIsDisposed) {
            if (disposing) {
                CreateUnitOfWork().Dispose();
            }

            mIsDisposed = true;
        }
    }
    #endregion
}
