/*
 * Immutable single-value wrapper with value equality. Instances are equal only when both are this
 * exact generic type and their held values match by the default comparer. The hash adds a fixed
 * constant to the value's hash, and ToString formats the value's text with a resource format
 * string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ValueWrapper17<T0>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 held;

	public T0 Held
	{
		[DebuggerHidden]
		get
		{
			return held;
		}
	}

	[DebuggerHidden]
	public ValueWrapper17(T0 q)
	{
		held = q;
	}

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		// Non-matching types, including this class with another T0, fail the cast and so compare
		// unequal.
		ValueWrapper17<T0> other = obj as ValueWrapper17<T0>;
		if (other != null)
		{
			return EqualityComparer<T0>.Default.Equals(held, other.held);
		}
		return false;
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		// A null value hashes to 0, leaving only the constant; in the default unchecked context,
		// the addition wraps on overflow.
		return 979912778 + EqualityComparer<T0>.Default.GetHashCode(held);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		// When held is null, null is passed as the format argument, which string.Format renders as
		// empty text.
		object[] array = new object[1] { held?.ToString() };
		return string.Format((IFormatProvider)null, ResourceStrings.Lookup(-467462339), array);
	}
}
