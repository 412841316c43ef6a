/*
 * Holds the per-property state of a list cache: a value type and name fixed at construction, a
 * settable converter, loader and mapping, and four collections created empty by the constructor.
 * The getters hand out the live collections, so callers fill and read them in place rather than
 * through copies.
 */
using System;
using System.Collections.Generic;

public abstract class ListCacheBase<T0> : IPropertyRegistry where T0 : class
{
	protected ListCacheBase(Type valueType, string name)
	{
		this.valueType = valueType;
		this.name = name;
		// These collections are created here and their fields are readonly, so the same instances
		// last for the object's whole lifetime; only their contents change.
		this.lookupByName = new Dictionary<string, PropertyLink>();
		this.lookupByCode = new Dictionary<string, EnumerableCache>();
		this.index = new PropertyDependencyTree<string, IMessageSubscriber>();
		this.sequence = new ResultList<IMessageSubscriber>();
	}

	public Type GetValueType()
	{
		return this.valueType;
	}

	public string GetPropertyName()
	{
		return this.name;
	}

	public Func<object, object> GetConverter()
	{
		return this.converter;
	}

	public void SetConverter(Func<object, object> converter)
	{
		this.converter = converter;
	}

	public IRepository<T0> GetLoader()
	{
		return this.loader;
	}

	public void SetLoader(IRepository<T0> loader)
	{
		this.loader = loader;
	}

	/// <summary>
	/// The mapping holds either a property link or a nested enumerable cache, as its IEither type
	/// allows.
	/// </summary>
	public IEither<PropertyLink, EnumerableCache> GetMapping()
	{
		return this.mapping;
	}

	public void SetMapping(IEither<PropertyLink, EnumerableCache> mapping)
	{
		this.mapping = mapping;
	}

	public Dictionary<string, PropertyLink> GetLookupByName()
	{
		return this.lookupByName;
	}

	public Dictionary<string, EnumerableCache> GetLookupByCode()
	{
		return this.lookupByCode;
	}

	public PropertyDependencyTree<string, IMessageSubscriber> GetIndex()
	{
		return this.index;
	}

	public ResultList<IMessageSubscriber> GetSequence()
	{
		return this.sequence;
	}

	private readonly Type valueType;

	private readonly string name;

	/// <summary>
	/// Converter, loader and mapping stay null until their setters are called.
	/// </summary>
	private Func<object, object> converter;

	private IRepository<T0> loader;

	private IEither<PropertyLink, EnumerableCache> mapping;

	private readonly Dictionary<string, PropertyLink> lookupByName;

	private readonly Dictionary<string, EnumerableCache> lookupByCode;

	private readonly PropertyDependencyTree<string, IMessageSubscriber> index;

	private readonly ResultList<IMessageSubscriber> sequence;
}
