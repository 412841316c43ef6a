/*
 * Immutable wrapper that gives a single value structural equality: two wrappers of the same T0 are
 * equal when the default comparer finds their values equal, and the hash adds a fixed offset to
 * the value's hash. ToString prints the value's text, or an empty string for null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ValueWrapper4<T0>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 _value;

	[DebuggerHidden]
	public ValueWrapper4(T0 value)
	{
		this._value = value;
	}

	public T0 Value
	{
		get
		{
			return this._value;
		}
	}

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		ValueWrapper4<T0> other = obj as ValueWrapper4<T0>;
		if (other == null)
		{
			return false;
		}
		return EqualityComparer<T0>.Default.Equals(this._value, other._value);
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		int num = -459834820;
		return num + EqualityComparer<T0>.Default.GetHashCode(this._value);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		return string.Format(null, "{0:}", new object[] { this._value?.ToString() });
	}
}
