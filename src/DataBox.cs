/*
 * Read-only box for a single T whose Equals and GetHashCode both delegate to
 * EqualityComparer<T>.Default on the stored data. Equality holds only between DataBox<T> instances
 * of the same T.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class DataBox<T>
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly T data;

	[global::System.Diagnostics.DebuggerHidden]
	public DataBox(T part)
	{
		this.data = part;
	}

	public T Data => this.data;

	[global::System.Diagnostics.DebuggerHidden]
	public override bool Equals(object value)
	{
		if (value is DataBox<T> productT)
		{
			return EqualityComparer<T>.Default.Equals(this.data, productT.data);
		}
		return false;
	}

	[global::System.Diagnostics.DebuggerHidden]
	public override int GetHashCode()
	{
		return 388384636 + EqualityComparer<T>.Default.GetHashCode(this.data);
	}

	[global::System.Diagnostics.DebuggerHidden]
	public override string ToString()
	{
		// The stored data is formatted through a looked-up format string, and null data is passed
		// as null rather than dereferenced.
		return string.Format((IFormatProvider) null, ResourceStrings.Lookup(-467458671), new object[]
		{
			(object) (this.data != null ? this.data.ToString() : null)
		});
	}
}
