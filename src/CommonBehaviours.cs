/*
 * Collects data-layer helpers: a conditional query filter, a filter function operator that yields
 * a fixed user id, a mapper that turns historical dividend records into pending dividend objects,
 * a weak-event manager for a session's pre-commit event, and a view over a nested copy of a model
 * object. NestedObjectView takes a model object and fetches its copy from a nested unit of work.
 * It wires weak listeners so that edits to the copy stamp UpdatedAt, and delete and save events
 * for that copy reach the base notification methods. Session events detach and reattach the
 * property listener, and the item list is built lazily on the first GetItems call.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

using DevExpress.Data.Filtering;
using DevExpress.Xpo;

using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

#endregion

public static class QueryableExtensions {
	/// <summary>
	/// Adds the predicate only when condition is true and otherwise returns source untouched, so
	/// callers can chain optional filters without branching; for example, WhereIf(false, p) leaves
	/// the query exactly as it was.
	/// </summary>
	public static IQueryable<TSource> WhereIf<TSource>(this IQueryable<TSource> source, bool condition, Expression<Func<TSource, bool>> predicate) {
		return condition ? source.Where(predicate) : source;
	}
}

/// <summary>
/// Implements the function operator "CurrentUserObjectId" that the aliases call. This operator returns an ID of the currently logged user and makes it
/// possible to use it in data layer query filters.
/// </summary>
public sealed class CurrentUserOperator : ICustomFunctionOperatorFormattable {
	/// <summary>
	/// Fixed at construction, so every Format and Evaluate call during this operator's lifetime
	/// yields the same user id.
	/// </summary>
	private readonly TypeSafeObjectID<UserObject> _currentUserObjectId;

	public CurrentUserOperator(TypeSafeObjectID<UserObject> currentUserObjectId) {
		_currentUserObjectId = currentUserObjectId;
	}

	public TypeSafeObjectID<UserObject> GetUserId() {
		return _currentUserObjectId;
	}

	/// <summary>
	/// Ignores providerType and operands and writes the id's string form straight into the
	/// provider's query text as a literal.
	/// </summary>
	string ICustomFunctionOperatorFormattable.Format(Type providerType, params string[] operands) {
		return GetUserId().Oid.ToString();
	}

	/// <summary>
	/// In-memory evaluation returns the raw Oid; ResultType declares long for this result
	/// regardless of operand types.
	/// </summary>
	public object Evaluate(params object[] operands) {
		return GetUserId().Oid;
	}

	/// <summary>
	/// Filter expressions find the operator by this exact name, so it must match the name the
	/// aliases call.
	/// </summary>
	public string Name {
		get { return @"CurrentUserObjectId"; }
	}

	public Type ResultType(params Type[] operands) {
		return typeof(long);
	}
}

/// <summary>
/// Creates dividend records.
/// </summary>
public sealed class DividendMapper : IncomeCollection<DividendObject, DividendObject> {
	/// <summary>
	/// The base receives a factory that builds a new DividendObject for a given user.
	/// </summary>
	public DividendMapper(IDataSession session, bool editMode, UserObject user) : base(session, editMode, user, u => new DividendObject(u)) { }

	public static ModelChangeLogger<DividendObject> CreateDividendRequest(UserObject currentUser, IObjectEvents<DividendObject> objectEvents) {
		return new ModelChangeLogger<DividendObject>(
			currentUser,
			false,
			@"DividendObject",
			objectEvents);
	}

	/// <summary>
	/// The ticker and ex-income date must be assigned before Quantity, because the
	/// remaining-quantity calculation reads both back from the object; the result is marked pending
	/// before allocation.
	/// </summary>
	public DividendObject ToDividendObject(HistoricalDividend historicalDividend) {
		DividendObject historicalDividendObject = Incomes().GetByKeys<DividendObject>(Array.Empty<object>());

		historicalDividendObject.StockTickerObject = historicalDividend.StockTicker.StockTickerObject;
		historicalDividendObject.ExIncomeDate = historicalDividend.ExDividendDate;
		historicalDividendObject.IncomePaymentDate = historicalDividend.DividendPayDate;
		historicalDividendObject.Quantity = OpenTradeQueries.CalculateRemainingQuantity(false, GetUser(), historicalDividendObject.StockTickerObject, historicalDividendObject.ExIncomeDate);
		historicalDividendObject.RatePerUnit = historicalDividend.DividendRatePerUnit;
		historicalDividendObject.IsPending = true;

		// Runs after Quantity is set, so allocation works from the remaining quantity computed for
		// the ex-income date.
		AllocateQuantity(historicalDividendObject);

		return historicalDividendObject;
	}
}

/// <summary>
/// Centralized Model Monitor.
/// </summary>
public sealed class BeforeCommitSubscriber : WeakEventManagerBase<BeforeCommitSubscriber, Session> {
	protected override void OnSourceAttached(Session session) {
		// Listeners reach the pre-commit event through this manager's DeliverEvent rather than
		// subscribing to the session themselves.
		session.BeforeCommitTransaction += DeliverEvent;
	}

	protected override void OnSourceDetached(Session session) {
		// Must mirror the attach step exactly, or the session keeps a handler for a detached
		// source.
		session.BeforeCommitTransaction -= DeliverEvent;
	}
}

/// <summary>
/// Exposes a nested copy of a model object and raises its change notifications.
/// </summary>
/// <typeparam name="T0"><see cref="ModelObjectBase"/></typeparam>
/// <typeparam name="T1">Derived from <typeparamref name="T0"/></typeparam>
public sealed class NestedObjectView<T0, T1> : ModelEventSourceBase<T0, T1>, IModelSource<T0, T1>, IReadOnlyModelCollection<T0, T1>, IPersistentObjectSet<T1>, IObjectEvents<T1> where T0 : ModelObjectBase where T1 : T0 {
	private readonly INestedSession _session;
	private readonly T0 _modelObject;
	private readonly T1 _nestedModelObject;
	private readonly IObjectCollection<T0> _repository;
	private readonly WeakEventListener<PropertyChangedEventArgs> _propertyChangedListener;
	private readonly WeakEventListener<ObjectManipulationEventArgs> _objectDeletingListener;
	private readonly WeakEventListener<ObjectManipulationEventArgs> _objectSavedListener;
	private readonly WeakEventListener<ValueEventArgs<IDataSession>> _sessionEventListener;
	private readonly WeakEventListener<ValueEventArgs<IDataSession>> _sessionChangeListener;
	/// <summary>
	/// Holds the nested copies of the repository's objects, built on first access.
	/// </summary>
	private readonly DeferredValue<ReadOnlyCollection<T0>> _nestedCollection;

	public NestedObjectView(INestedSession session, IObjectCollection<T0> repository, T0 modelObject) {
		_repository = repository;
		_session = session;
		_modelObject = modelObject;
		// The cast through object throws at runtime if modelObject is not actually a T1.
		_nestedModelObject = _session.CreateNestedUnitOfWork().GetNestedObject<T1>((T1) (object) modelObject);
		// Deferred so the repository is not walked until GetItems is first called.
		_nestedCollection = new DeferredValue<ReadOnlyCollection<T0>>(CreateNestedCollection);

		// Any property change on the nested copy other than UpdatedAt itself stamps UpdatedAt with the local time.
		_propertyChangedListener = new WeakEventListener<PropertyChangedEventArgs>(new EventHandler<PropertyChangedEventArgs>((_, e) => { if (e.PropertyName != nameof(ModelObjectBase.UpdatedAt)) _nestedModelObject.UpdatedAt = DateTime.Now; }));
		_objectDeletingListener = new WeakEventListener<ObjectManipulationEventArgs>(new EventHandler<ObjectManipulationEventArgs>(OnObjectDeleting));
		_objectSavedListener = new WeakEventListener<ObjectManipulationEventArgs>(new EventHandler<ObjectManipulationEventArgs>(OnObjectSaved));
		_sessionEventListener = new WeakEventListener<ValueEventArgs<IDataSession>>(new EventHandler<ValueEventArgs<IDataSession>>(OnSessionEvent));
		_sessionChangeListener = new WeakEventListener<ValueEventArgs<IDataSession>>(new EventHandler<ValueEventArgs<IDataSession>>(OnSessionChange));

		// Runs last, after every listener field is assigned, since subscription hands those
		// listeners to the managers.
		SubscribeDomainObjectNotificationEvents();
	}

	/// <summary>
	/// The property listener goes on the nested copy, the delete and save listeners on units of
	/// work from the session, and the two session listeners on the session itself.
	/// </summary>
	private void SubscribeDomainObjectNotificationEvents() {
		SubscribePropertyChangedEvent();

		WeakEventManagerBase<ObjectDeletingBinder, Session>.AddListener(
			GetDataSession().CreateUnitOfWork(),
			_objectDeletingListener);

		WeakEventManagerBase<ObjectSaveBinder, Session>.AddListener(
			GetDataSession().CreateUnitOfWork(),
			_objectSavedListener);

		WeakEventManagerBase<SessionEventBinder, IDataSession>.AddListener(
			GetDataSession(),
			_sessionEventListener);

		WeakEventManagerBase<SessionChangeBinder, IDataSession>.AddListener(
			GetDataSession(),
			_sessionChangeListener);
	}

	private void SubscribePropertyChangedEvent() {
		WeakEventManagerBase<ObjectSource, INotifyPropertyChanged>.AddListener(_nestedModelObject, _propertyChangedListener);
	}

	private void UnSubscribePropertyChangedEvent() {
		WeakEventManagerBase<ObjectSource, INotifyPropertyChanged>.RemoveListener(_nestedModelObject, _propertyChangedListener);
	}

	private void OnObjectDeleting(object sender, ObjectManipulationEventArgs arguments) {
		// Reference equality limits forwarding to this exact nested copy and ignores any other
		// object in the unit of work.
		if (ReferenceEquals(arguments.Object, _nestedModelObject)) {
			OnAdded(_nestedModelObject);
		}
	}

	private void OnObjectSaved(object sender, ObjectManipulationEventArgs arguments) {
		if (ReferenceEquals(_nestedModelObject, arguments.Object)) {
			// Chooses between the two notifications by whether a unit of work from the session
			// still regards the copy as new.
			if (_session.CreateUnitOfWork().IsNewObject(_nestedModelObject)) {
				OnRemoved(_nestedModelObject);
			} else {
				OnChanged(_nestedModelObject);
			}
		}
	}

	/// <summary>
	/// Detaches UpdatedAt stamping until a session change reattaches it, so edits made in between
	/// leave UpdatedAt untouched.
	/// </summary>
	private void OnSessionEvent(object sender, ValueEventArgs<IDataSession> arguments) {
		UnSubscribePropertyChangedEvent();
	}

	private void OnSessionChange(object sender, ValueEventArgs<IDataSession> arguments) {
		SubscribePropertyChangedEvent();
	}

	public override void Refresh() {
		// Reloads the nested copy's state in place; the cached item list is not rebuilt.
		_nestedModelObject.Reload2();
	}

	public override T1 Current() {
		return _nestedModelObject;
	}

	public override ReadOnlyCollection<T0> GetItems() {
		return _nestedCollection.Value;
	}

	public override IDataSession GetDataSession() {
		return _session;
	}

	public INestedSession GetSource() {
		return _session;
	}

	/// <summary>
	/// Pre-sizes the list to the repository count and calls CreateNestedUnitOfWork once per object
	/// to get its nested copy; an empty repository yields an empty read-only list.
	/// </summary>
	private ReadOnlyCollection<T0> CreateNestedCollection() {
		var collection = new ResultList<T0>(_repository.DatabaseModelObjectCollection.Count);

		foreach (T0 o in _repository.DatabaseModelObjectCollection) {
			collection.Add(_session.CreateNestedUnitOfWork().GetNestedObject<T0>(o));
		}

		return collection.AsReadOnly();
	}
}
