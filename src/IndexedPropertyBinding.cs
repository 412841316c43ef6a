/*
 * Binds a formula value to one element of a model type's public single-parameter indexer, using
 * the property name as the index key. The constructor picks the first suitable indexer and stores
 * the converted key. It may also find an optional filter method that decides whether the element
 * exists. Getter and setter invokers are built lazily on first use. NotifyChanged must supply the
 * model instance before Value is read or written.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Fasterflect;
using MethodInvoker = Fasterflect.MethodInvoker;

internal sealed class IndexedPropertyBinding : AttributeSet, IChangeNotifier {
	private readonly Context context;

	/// <summary>
	/// Index key converted from the property name by the context's format converter; it is passed
	/// as the first argument on every get and set.
	/// </summary>
	private readonly object indexValue;

	private readonly Type modelObjectType;

	private readonly PropertyInfo indexerProperty;

	/// <summary>
	/// Target instance for the indexer; it is null until NotifyChanged is called, and it is swapped
	/// there without rebuilding the invokers.
	/// </summary>
	private object modelObject;

	private readonly MethodInvoker indexFilterInvoker;

	private readonly Lazy<MethodInvoker> getterInvoker;

	private readonly Lazy<MethodInvoker> setterInvoker;

	public IndexedPropertyBinding(Context validator, Type modelObjectType, string propertyName)
	{
		this.modelObjectType = modelObjectType;
		context = validator;
		IFormatConverter formatConverter = validator.GetTypeConverter();
		// Only public instance indexers with exactly one index parameter are considered, in the
		// order reflection returns them.
		foreach (PropertyInfo item in Enumerable.Where(modelObjectType.GetProperties(BindingFlags.Instance | BindingFlags.Public), (PropertyInfo _) => _.GetIndexParameters().Length == 1))
		{
			// Indexers with neither a getter nor a setter are skipped.
			if (!(item.GetGetMethod() == null) || !(item.GetSetMethod() == null))
			{
				Type parameterType = item.GetIndexParameters()[0].ParameterType;
				// The first indexer whose parameter type accepts the converted name wins, because
				// of the break below; conversion uses the invariant culture.
				if (formatConverter.TryConvert(propertyName, parameterType, CultureInfo.InvariantCulture, out indexValue))
				{
					indexerProperty = item;
					// The optional filter is a public method, named from the resource table, whose
					// single parameter has the indexer's key type; when it is absent, every key is
					// treated as present.
					MethodInfo method = modelObjectType.GetMethod(ResourceStrings.Lookup(-467422475), new Type[1] { parameterType });
					if (method != null)
					{
						indexFilterInvoker = method.DelegateForCallMethod();
					}
					break;
				}
			}
		}
		// The binding throws when no indexer accepted the name.
		if (indexerProperty == null)
		{
			throw new InvalidOperationException(ResourceStrings.Lookup(-467422565) + propertyName + ResourceStrings.Lookup(-467422553));
		}
		SetIsIncluded(new bool?(true));
		// A missing getter is reported only on first read, not at construction; interface types
		// use plain reflection Invoke instead of a generated delegate.
		getterInvoker = new Lazy<MethodInvoker>(delegate
		{
			MethodInfo getMethod = indexerProperty.GetGetMethod();
			if (getMethod == null)
			{
				throw new InvalidOperationException(ResourceStrings.Lookup(-467419847) + propertyName + ResourceStrings.Lookup(-467422519));
			}
			return (!modelObjectType.IsInterface) ? getMethod.DelegateForCallMethod() : new MethodInvoker(getMethod.Invoke);
		}, false);
		setterInvoker = new Lazy<MethodInvoker>(delegate
		{
			MethodInfo setMethod = indexerProperty.GetSetMethod();
			if (setMethod == null)
			{
				throw new InvalidOperationException(ResourceStrings.Lookup(-467419847) + propertyName + ResourceStrings.Lookup(-467422485));
			}
			return (!modelObjectType.IsInterface) ? setMethod.DelegateForCallMethod() : new MethodInvoker(setMethod.Invoke);
		}, false);
	}

	public override FormulaValue Value
	{
		get
		{
			object[] array = new object[1] { indexValue };
			// A filter result of false makes the element Undefined without calling the getter; the
			// filter's return is cast to bool, so it must return one.
			if (indexFilterInvoker != null && !(bool)indexFilterInvoker(modelObject, array))
			{
				return FormulaValue.Undefined;
			}
			// Any exception from the getter, including a missing accessor, is turned into
			// Undefined instead of propagating.
			try
			{
				return FormulaValue.Create(context, getterInvoker.Value(modelObject, array));
			}
			catch
			{
				return FormulaValue.Undefined;
			}
		}
		set
		{
			// Setting passes the key, then the value converted to the indexer's property type;
			// unlike reading, the filter is not consulted and exceptions propagate to the caller.
			object[] args = new object[2]
			{
				indexValue,
				ConvertAmount(context, value, indexerProperty.PropertyType)
			};
			setterInvoker.Value(modelObject, args);
		}
	}

	public void NotifyChanged(object modelObject)
	{
		this.modelObject = modelObject;
	}
}
