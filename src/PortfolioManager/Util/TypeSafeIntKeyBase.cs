using System;
using System.Collections.Generic;

namespace PortfolioManager.Util
{
  /// <summary>
  /// Wraps an int key so keys of different derived types are distinct types; equality, ordering and
  /// hashing all go by Key alone.
  /// </summary>
  public abstract class TypeSafeIntKeyBase :
    IEquatable<TypeSafeIntKeyBase>,
    IEqualityComparer<TypeSafeIntKeyBase>,
    IComparer<TypeSafeIntKeyBase>,
    IComparable<TypeSafeIntKeyBase>
  {
    private readonly int _Key;

    protected TypeSafeIntKeyBase(int key)
    {
      _Key = key;
    }

    /// <summary>
    /// Gets the Key.
    /// </summary>
    public int Key
    {
      get { return _Key; }
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
      return Key.GetHashCode();
    }

    /// <summary>
    /// Total ordering that places null before any instance and treats two nulls as equal, so the
    /// operators and comparers never throw on null.
    /// </summary>
    private static int SafeCompare(TypeSafeIntKeyBase x, TypeSafeIntKeyBase y)
    {
      // Same reference or both null
      if (ReferenceEquals(x, y))
        return 0;

      // x is null
      if (x is null)
        return -1;

      // y is null
      if (y is null)
        return 1;

      return x.Key.CompareTo(y.Key);
    }

    /// <summary>
    /// Determines whether the specified objects are equal.
    /// </summary>
    /// <param name="a">The first object to compare.</param>
    /// <param name="b">The second object to compare.</param>
    /// <returns>true if the specified objects are equal; otherwise, false.</returns>
    public static bool operator ==(TypeSafeIntKeyBase a, TypeSafeIntKeyBase b) => SafeCompare(a, b) == 0;

    /// <summary>
    /// Determines whether the specified objects are inequal.
    /// </summary>
    /// <param name="a">The first object to compare.</param>
    /// <param name="b">The second object to compare.</param>
    /// <returns>true if the specified objects are inequal; otherwise, false.</returns>
    public static bool operator !=(TypeSafeIntKeyBase a, TypeSafeIntKeyBase b) => SafeCompare(a, b) != 0;

    public override bool Equals(object obj)
    {
      // Exact runtime type must match, so two different derived key types holding the same int are
      // not equal here, although == and Equals(TypeSafeIntKeyBase) compare only Key and would call
      // them equal.
      if ((obj is null) || GetType() != obj.GetType())
        return false;

      var other = (TypeSafeIntKeyBase)obj;

      return SafeCompare(this, other) == 0;
    }

    public bool Equals(TypeSafeIntKeyBase x, TypeSafeIntKeyBase y)
      => SafeCompare(x, y) == 0;

    /// <summary>
    /// Throws on a null value, unlike the equality members, which accept null.
    /// </summary>
    public int GetHashCode(TypeSafeIntKeyBase value) => value.GetHashCode();

    public bool Equals(TypeSafeIntKeyBase other) => SafeCompare(this, other) == 0;

    public int Compare(TypeSafeIntKeyBase x, TypeSafeIntKeyBase y) => SafeCompare(x, y);

    public int CompareTo(TypeSafeIntKeyBase other) => SafeCompare(this, other);
  }
}
