using System;

/// <summary>
/// Holds a named value of type T0; the name is trimmed once and the pretty type name is looked up
/// once, at construction.
/// </summary>
public sealed class NamedValue<T0> : DomainEntryVariable
{
	private readonly string _fieldName;
	private readonly Type _valueType;
	private readonly string _prettyValueType;
	private readonly T0 _value;

	public NamedValue(string name, T0 value)
	{
		// A null name throws here, because Trim is called on it.
		_fieldName = name.Trim();
		_valueType = typeof(T0);
		_value = value;
		_prettyValueType = TypeNameMap.GetTypeName(_valueType);
	}

	public override string Name => _fieldName;
	public override Type ValueType => _valueType;
	public override string TypePrettyPrinted => _prettyValueType;

	public T0 GetValue()
	{
		return _value;
	}

	public override object BoxedValue => _value;
}
