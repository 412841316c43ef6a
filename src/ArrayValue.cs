/*
 * Wraps a System.Array as a typed value with type code 16, exposing it through the generic
 * GetValue and SetValue pair. Combine overwrites this instance from another value and returns it.
 */
using System;

internal sealed class ArrayValue : TypedValue
{
	private const int DecimalTypeCode = 8;
	private const int ArrayTypeCode = 16;

	private Array _Array;

	public ArrayValue()
		: base(ArrayTypeCode)
	{
	}

	public Array GetArray()
	{
		return _Array;
	}

	public void SetArray(Array array)
	{
		_Array = array;
	}

	public override object GetValue()
	{
		return GetArray();
	}

	public override void SetValue(object value)
	{
		SetArray((Array)value);
	}

	public override TypedValue Clone()
	{
		ArrayValue clone = new ArrayValue();
		// The clone shares the same array reference; the elements are not copied.
		clone.SetArray(_Array);
		clone.SetValueType(GetValueType());
		return clone;
	}

	public override TypedValue Combine(TypedValue other)
	{
		SetValueType(other.GetValueType());
		// Only type codes 8 and 16 are accepted. Any other code throws
		// ArgumentOutOfRangeException, after the value type has already been taken from other.
		int typeCode = other.GetTypeCode();
		switch (typeCode)
		{
			case DecimalTypeCode:
				SetArray((Array)((DecimalNumber)other).GetRawValue());
				break;
			case ArrayTypeCode:
				SetArray(((ArrayValue)other).GetArray());
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		return this;
	}
}
