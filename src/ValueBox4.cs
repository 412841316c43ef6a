/*
 * Wraps one T value immutably with equality and hashing that delegate to
 * EqualityComparer<T>.Default on the stored value. This lets boxes serve as dictionary keys or set
 * members by their contents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ValueBox4<T>
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly T value;

	[global::System.Diagnostics.DebuggerHidden]
	public ValueBox4(T part)
	{
		this.value = part;
	}

	public T Value => this.value;

	[global::System.Diagnostics.DebuggerHidden]
	public override bool Equals(object value)
	{
		// The parameter named value shadows the field, so the stored value is reached through
		// this.value.
		if (value is ValueBox4<T> productT)
		{
			return EqualityComparer<T>.Default.Equals(this.value, productT.value);
		}
		return false;
	}

	[global::System.Diagnostics.DebuggerHidden]
	public override int GetHashCode()
	{
		return 1096537145 + EqualityComparer<T>.Default.GetHashCode(this.value);
	}

	[global::System.Diagnostics.DebuggerHidden]
	public override string ToString()
	{
		// A null value is formatted as a null argument, avoiding a ToString call on null.
		return string.Format((IFormatProvider) null, ResourceStrings.Lookup(-467452992), new object[]
		{
			(object) (this.value != null ? this.value.ToString() : null)
		});
	}
}
