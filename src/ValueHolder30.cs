/*
 * Immutable single-value wrapper with value equality. Two instances are equal when both are this
 * exact generic type and their values match by the default comparer. The hash is the value's hash
 * plus a fixed constant, and ToString feeds the value's text into a resource format string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ValueHolder30<T0>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 item;

	public T0 Item
	{
		[DebuggerHidden]
		get
		{
			return item;
		}
	}

	[DebuggerHidden]
	public ValueHolder30(T0 q)
	{
		item = q;
	}

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		// The as cast returns null for other types, including this class with a different T0, so
		// those compare unequal.
		ValueHolder30<T0> other = obj as ValueHolder30<T0>;
		if (other != null)
		{
			return EqualityComparer<T0>.Default.Equals(item, other.item);
		}
		return false;
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		// A null item hashes to 0 under the default comparer, so the result is just the constant;
		// in the default unchecked context, overflow in the sum wraps.
		return -2022425795 + EqualityComparer<T0>.Default.GetHashCode(item);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		// A null item passes null to string.Format, which formats that argument as empty text.
		object[] array = new object[1] { item?.ToString() };
		return string.Format((IFormatProvider)null, ResourceStrings.Lookup(-467456580), array);
	}
}
