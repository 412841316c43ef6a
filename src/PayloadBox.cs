/*
 * Holds one T payload immutably and compares boxes by payload, using EqualityComparer<T>.Default
 * for both equality and hashing. An object that is not a PayloadBox<T>, including null, is never
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class PayloadBox<T>
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly T payload;

	[global::System.Diagnostics.DebuggerHidden]
	public PayloadBox(T part)
	{
		this.payload = part;
	}

	public T Payload => this.payload;

	[global::System.Diagnostics.DebuggerHidden]
	public override bool Equals(object value)
	{
		if (value is PayloadBox<T> productT)
		{
			return EqualityComparer<T>.Default.Equals(this.payload, productT.payload);
		}
		return false;
	}

	[global::System.Diagnostics.DebuggerHidden]
	public override int GetHashCode()
	{
		return -1475951160 + EqualityComparer<T>.Default.GetHashCode(this.payload);
	}

	[global::System.Diagnostics.DebuggerHidden]
	public override string ToString()
	{
		// Null payloads reach the format call as a null argument, so ToString is only called on a
		// non-null payload.
		return string.Format((IFormatProvider) null, ResourceStrings.Lookup(-467452433), new object[]
		{
			(object) (this.payload != null ? this.payload.ToString() : null)
		});
	}
}
