/*
 * Keeps one binding list of XPO objects for a unit of work, merged from two sets keyed by
 * TemporaryKey: objects from the current loader (_newObjects) and objects added by hand
 * (_modifiedObjects). ForceReload runs the first load and sets _includeDeleted. After that,
 * SetQuery reloads at once, and Refresh and ApplyQuery run the loader again. Before it, SetQuery
 * only stores the loader. Each public member throws ObjectDisposedException after Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

public sealed class UnitOfWorkObjectList<TObjectType> : IDisposable where TObjectType : ModelObjectBase
{
	private bool _disposed;

	private readonly DevExpress.Xpo.UnitOfWork _session;
	private readonly DevExpress.Xpo.Metadata.XPClassInfo _classInfo;
	private readonly IEqualityComparer<TObjectType> _comparer;

	/// <summary>
	/// Holds objects passed to AddObject, keyed by TemporaryKey.
	/// </summary>
	private readonly Dictionary<TemporaryKey, TObjectType> _modifiedObjects;
	/// <summary>
	/// Holds the objects from the last loader run. It is cleared and refilled on every load.
	/// </summary>
	private readonly Dictionary<TemporaryKey, TObjectType> _newObjects;
	private readonly CustomBindingList<TObjectType> _internalList;
	private readonly ReadOnlyCustomBindingList<TObjectType> _readOnlyList;

	/// <summary>
	/// False until ForceReload runs, and nothing here sets it back to false. IsQueryReloadPending
	/// returns it.
	/// </summary>
	private bool _includeDeleted;
	private IObjectLoader<TObjectType> _tuple;

	public UnitOfWorkObjectList(DevExpress.Xpo.UnitOfWork session, IObjectLoader<TObjectType> loadSpecification)
	{
		_includeDeleted = false;
		_session = session;
		_classInfo = _session.GetClassInfo<TObjectType>();
		_tuple = loadSpecification;
		// Equality by TemporaryKey alone lets Union in FillBindingList drop an object that is in
		// both sets.
		_comparer = ComparerFactory.CreateEqualityComparer<TObjectType>((o1, o2) => o1.TemporaryKey.Equals(o2.TemporaryKey), o => o.TemporaryKey.GetHashCode());
		_modifiedObjects = new Dictionary<TemporaryKey, TObjectType>();
		_newObjects = new Dictionary<TemporaryKey, TObjectType>();
		_internalList = new CustomBindingList<TObjectType>();
		// The read-only view wraps the same list, so it shows every change made to it.
		_readOnlyList = new ReadOnlyCustomBindingList<TObjectType>(_internalList);
	}

	public UnitOfWorkObjectList(DevExpress.Xpo.UnitOfWork session, Func<DevExpress.Xpo.UnitOfWork, DevExpress.Xpo.XPQuery<TObjectType>, IQueryable<TObjectType>> query)
		: this(session, new SessionQueryCache<TObjectType>(query))
	{
	}

	public UnitOfWorkObjectList(DevExpress.Xpo.UnitOfWork session, Func<DevExpress.Xpo.UnitOfWork, DevExpress.Data.Filtering.CriteriaOperator> criteria)
		: this(session, new CriteriaObjectSource<TObjectType>(criteria))
	{
	}

	public CustomBindingList<TObjectType> GetBindingList()
	{
		ThrowOnDisposed();
		return _internalList;
	}

	public ReadOnlyCustomBindingList<TObjectType> GetReadOnlyBindingList()
	{
		ThrowOnDisposed();
		return _readOnlyList;
	}

	public bool IsQueryReloadPending()
	{
		ThrowOnDisposed();
		return _includeDeleted;
	}

	public IObjectLoader<TObjectType> GetQuery()
	{
		ThrowOnDisposed();
		return _tuple;
	}

	public void Sort(string propertyName, ListSortDirection sortDirection)
	{
		ThrowOnDisposed();

		GetBindingList().ApplySort(propertyName, sortDirection);
	}

	public void Sort(PropertyDescriptor propertyDescriptor, ListSortDirection sortDirection)
	{
		ThrowOnDisposed();

		GetBindingList().ApplySort(propertyDescriptor, sortDirection);
	}

	public void Sort(Comparison<TObjectType> comparison)
	{
		ThrowOnDisposed();

		GetBindingList().ApplySort(comparison);
	}

	public void ClearSort()
	{
		ThrowOnDisposed();

		GetBindingList().RemoveSort();
	}

	public void SetQuery(Func<DevExpress.Xpo.UnitOfWork, DevExpress.Xpo.XPQuery<TObjectType>, IQueryable<TObjectType>> t)
	{
		ThrowOnDisposed();
		SessionQueryCache<TObjectType> boundLoadSpecification = new SessionQueryCache<TObjectType>(t);
		SetQuery(boundLoadSpecification);
	}

	public void SetQuery(Func<DevExpress.Xpo.UnitOfWork, DevExpress.Data.Filtering.CriteriaOperator> t)
	{
		ThrowOnDisposed();
		CriteriaObjectSource<TObjectType> boundLoadSpecification = new CriteriaObjectSource<TObjectType>(t);
		SetQuery(boundLoadSpecification);
	}

	public void SetQuery(IObjectLoader<TObjectType> t)
	{
		ThrowOnDisposed();
		// Once a load has happened, the new loader runs at once. Otherwise it is only stored for
		// the first ForceReload.
		if (IsQueryReloadPending())
		{
			ApplyQuery(t);
			return;
		}

		_tuple = t;
	}

	public void ApplyQuery(Func<DevExpress.Xpo.UnitOfWork, DevExpress.Xpo.XPQuery<TObjectType>, IQueryable<TObjectType>> t)
	{
		ThrowOnDisposed();
		SessionQueryCache<TObjectType> boundLoadSpecification = new SessionQueryCache<TObjectType>(t);
		ApplyQuery(boundLoadSpecification);
	}

	public void ApplyQuery(Func<DevExpress.Xpo.UnitOfWork, DevExpress.Data.Filtering.CriteriaOperator> t)
	{
		ThrowOnDisposed();
		CriteriaObjectSource<TObjectType> boundLoadSpecification = new CriteriaObjectSource<TObjectType>(t);
		ApplyQuery(boundLoadSpecification);
	}

	public void ApplyQuery(IObjectLoader<TObjectType> t)
	{
		ThrowOnDisposed();
		_tuple = t;
		Unload();
	}

	public void Refresh()
	{
		ThrowOnDisposed();
		Unload();
	}

	private void Unload()
	{
		bool anyRemoved = false;

		// Hand-added objects with a non-negative Oid are fetched again from the session, while
		// those with a negative Oid are kept as they are. For example, Oids 5 and -1 fetch object
		// 5 and keep the -1 object.
		if (_modifiedObjects.Count > 0)
		{
			List<long> objectsKeys = 
				_modifiedObjects.Values.Where(o => o.Oid >= 0).Select(o => o.Oid)
					.ToList();
			ICollection objects = _session.GetObjectsByKey(_classInfo, objectsKeys, false);
			IEnumerable<TObjectType> reload = _modifiedObjects.Values.Where(o => o.Oid < 0).Concat(objects.Cast<TObjectType>()).ToList();
			FillModifiedObjects(reload);
			anyRemoved = true;
		}

		if (_includeDeleted)
		{
			UnloadIncludeDeleted();
			anyRemoved = true;
		}

		// The list is rebuilt only when some set was reloaded. A Refresh with no hand-added
		// objects before ForceReload changes nothing.
		if (anyRemoved)
		{
			FillBindingList();
		}
	}

	private void FillBindingList()
	{
		// Hand-added objects come first. A loaded object with the same TemporaryKey is dropped.
		IEnumerable<TObjectType> values = _modifiedObjects.Values.Union(_newObjects.Values, _comparer);
		GetBindingList().ReplaceAll(values);
	}

	private void FillModifiedObjects(IEnumerable<TObjectType> objects)
	{
		_modifiedObjects.Clear();
		foreach (TObjectType o in objects)
		{
			// Dictionary.Add throws on a duplicate TemporaryKey, so duplicates in the input stop
			// the fill part way.
			_modifiedObjects.Add(o.TemporaryKey, o);
		}
	}

	private void UnloadIncludeDeleted()
	{
		IEnumerable<TObjectType> objects = GetQuery().LoadObjects(_session, _classInfo);
		FillDeletedObjects(objects);
	}

	private void FillDeletedObjects(IEnumerable<TObjectType> objects)
	{
		_newObjects.Clear();
		foreach (TObjectType deletedObject in objects)
		{
			_newObjects.Add(deletedObject.TemporaryKey, deletedObject);
		}
	}

	/// <summary>
	/// The flag is set last, so if the loader throws, it stays false.
	/// </summary>
	public void ForceReload()
	{
		ThrowOnDisposed();
		UnloadIncludeDeleted();
		FillBindingList();
		_includeDeleted = true;
	}

	public void AddObject(TObjectType obj)
	{
		ThrowOnDisposed();
		// A duplicate key throws here, before the binding list is touched.
		_modifiedObjects.Add(obj.TemporaryKey, obj);
		GetBindingList().Add(obj);
	}

	public bool RemoveObject(TObjectType obj)
	{
		ThrowOnDisposed();
		// The || operator short-circuits: the loaded set is tried first, and the hand-added set
		// only if the key was not found there.
		bool result = _newObjects.Remove(obj.TemporaryKey) || _modifiedObjects.Remove(obj.TemporaryKey);
		if (result)
		{
			GetBindingList().Remove(obj);
		}

		return result;
	}

	public bool ContainsObject(TObjectType obj)
	{
		ThrowOnDisposed();
		// Gives the same answer whichever set holds the key.
		return _newObjects.ContainsKey(obj.TemporaryKey) || _modifiedObjects.ContainsKey(obj.TemporaryKey);
	}

	private void ThrowOnDisposed()
	{
		if (_disposed)
		{
			throw new ObjectDisposedException(GetType().FullName);
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Only marks the instance as disposed so later calls throw. A second call returns at once.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (_disposed)
		{
			return;
		}
		_disposed = true;
	}
}
