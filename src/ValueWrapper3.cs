/*
 * Wraps one read-only value of type T with value semantics. Two wrappers are equal when their
 * values are equal under the default comparer. The hash code is a fixed offset plus the value's
 * hash, so equal wrappers hash alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ValueWrapper3<T>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly T value;

  [DebuggerHidden]
  public ValueWrapper3(T value)
  {
    this.value = value;
  }

  public T AutomaticallyCloseSelectInstrumentTypeWindow
  {
    get
    {
      return this.value;
    }
  }

  [DebuggerHidden]
  public override bool Equals(object obj)
  {
    ValueWrapper3<T> other = obj as ValueWrapper3<T>;
    if (other != null)
      return EqualityComparer<T>.Default.Equals(this.value, other.value);
    return false;
  }

  [DebuggerHidden]
  public override int GetHashCode()
  {
    return -1875765122 + EqualityComparer<T>.Default.GetHashCode(this.value);
  }

  [DebuggerHidden]
  public override string ToString()
  {
    // A null value is passed as null into the looked-up format string.
    T current = this.value;
    string str = current != null ? current.ToString() : null;
    return string.Format(null, ResourceStrings.Lookup(-467458519), new object[] { str });
  }
}
