/*
 * Immutable wrapper around one T value with value-based equality: two boxes are equal when
 * EqualityComparer<T>.Default finds their contents equal. The hash uses the same comparer, so
 * equal boxes hash alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ContentBox<T>
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly T content;

	[global::System.Diagnostics.DebuggerHidden]
	public ContentBox(T part)
	{
		this.content = part;
	}

	public T Content => this.content;

	[global::System.Diagnostics.DebuggerHidden]
	public override bool Equals(object value)
	{
		if (value is ContentBox<T> productT)
		{
			return EqualityComparer<T>.Default.Equals(this.content, productT.content);
		}
		return false;
	}

	[global::System.Diagnostics.DebuggerHidden]
	public override int GetHashCode()
	{
		return 1965955763 + EqualityComparer<T>.Default.GetHashCode(this.content);
	}

	[global::System.Diagnostics.DebuggerHidden]
	public override string ToString()
	{
		// A null content is formatted as a null argument instead of calling ToString on it.
		return string.Format((IFormatProvider) null, ResourceStrings.Lookup(-467461601), new object[]
		{
			(object) (this.content != null ? this.content.ToString() : null)
		});
	}
}
