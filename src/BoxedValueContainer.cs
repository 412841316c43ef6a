/*
 * Holds either null or a value-type instance behind the TypedValue base with code BoxedTypeCode,
 * and both the constructor and SetStoredValue throw ArgumentException for any reference-type
 * value. Combine takes on the other value's value type and then its content: a DecimalNumber is
 * converted with ToDecimal, and values from any other non-boxed TypedValue come through GetValue.
 * When the other value is also a boxed container, its fields are copied into the existing box
 * where possible, and otherwise its stored object replaces this one's. Clone builds a new
 * container over the same stored reference.
 */
using System;
using System.Reflection;

internal sealed class BoxedValueContainer : TypedValue
{
	private const int DecimalTypeCode = 8;
	private const int BoxedTypeCode = 24;

	private object storedValue;

	public BoxedValueContainer(object value)
		: base(BoxedTypeCode)
	{
		if (value != null && !(value is ValueType))
			throw new ArgumentException();
		storedValue = value;
	}

	public object GetStoredValue()
	{
		return storedValue;
	}

	public void SetStoredValue(object value)
	{
		if (value != null && !(value is ValueType))
			throw new ArgumentException();
		storedValue = value;
	}

	public override object GetValue()
	{
		return GetStoredValue();
	}

	public override void SetValue(object value)
	{
		SetStoredValue(value);
	}

	/// <summary>
	/// Returns false only for generic types whose namespace and name match the looked-up resource
	/// strings; Combine then replaces the value instead of copying fields.
	/// </summary>
	private static bool IsFieldCopyable(Type type)
	{
		if (type.IsGenericType)
		{
			string name = type.Namespace;
			if (name == ResourceStrings.Lookup(-467466934))
			{
				name = type.Name;
				if (name == ResourceStrings.Lookup(-467466937) || name == ResourceStrings.Lookup(-467466928))
					return false;
			}
		}
		return true;
	}

	public override TypedValue Combine(TypedValue other)
	{
		SetValueType(other.GetValueType());
		int typeCode = other.GetTypeCode();
		if (typeCode == DecimalTypeCode)
		{
			SetStoredValue(((DecimalNumber)other).ToDecimal());
		}
		else if (typeCode == BoxedTypeCode)
		{
			object source = ((BoxedValueContainer)other).GetStoredValue();
			object target = GetStoredValue();
			if (target != null && source != null)
			{
				Type type = target.GetType();
				// Field copying needs a target and source of the same non-primitive, non-enum
				// type; FieldInfo.SetValue on the boxed target changes that box in place, so the
				// stored reference is kept.
				if (!type.IsPrimitive && !type.IsEnum && type == source.GetType() && IsFieldCopyable(type))
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						field.SetValue(target, field.GetValue(source));
					return this;
				}
			}
			// Reached when either side is null, the types differ, or the type is primitive, an
			// enum or not copyable; the source's reference then replaces the target.
			SetStoredValue(source);
		}
		else
		{
			SetStoredValue(other.GetValue());
		}
		return this;
	}

	public override TypedValue Clone()
	{
		// The clone shares the same boxed object reference.
		BoxedValueContainer clone = new BoxedValueContainer(storedValue);
		clone.SetValueType(GetValueType());
		return clone;
	}
}
