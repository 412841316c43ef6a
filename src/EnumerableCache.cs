/*
 * Specializes the list cache base for IEnumerable values and adds a dictionary of lookup caches
 * keyed by repository.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class EnumerableCache : ListCacheBase<IEnumerable>
{
	/// <summary>
	/// Returns the live dictionary, so callers' changes affect this cache.
	/// </summary>
	public Dictionary<IRepository<object>, LookupCache> GetEntries()
	{
		return this.entries;
	}

	public EnumerableCache(Type valueType, string name) : base(valueType, name)
	{
		entries = new Dictionary<IRepository<object>, LookupCache>();
	}

	private readonly Dictionary<IRepository<object>, LookupCache> entries;
}
