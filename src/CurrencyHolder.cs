/*
 * Wraps one read-only value of type T with value semantics. Two holders are equal when their
 * wrapped values are equal under the default comparer. The hash is a fixed offset plus the value's
 * hash, so equal holders hash alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class CurrencyHolder<T>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly T value;

  [DebuggerHidden]
  public CurrencyHolder(T target)
  {
    this.value = target;
  }

  public T CurrencyObject
  {
    get
    {
      return this.value;
    }
  }

  [DebuggerHidden]
  public override bool Equals(object obj)
  {
    CurrencyHolder<T> other = obj as CurrencyHolder<T>;
    if (other != null)
      return EqualityComparer<T>.Default.Equals(this.value, other.value);
    return false;
  }

  [DebuggerHidden]
  public override int GetHashCode()
  {
    return 838909576 + EqualityComparer<T>.Default.GetHashCode(this.value);
  }

  [DebuggerHidden]
  public override string ToString()
  {
    // A null value is passed as null into the looked-up format string.
    T current = this.value;
    string str = current != null ? current.ToString() : null;
    return string.Format(null, ResourceStrings.Lookup(-467456044), new object[] { str });
  }
}
