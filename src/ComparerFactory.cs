/*
 * Builds IComparer and IEqualityComparer instances from delegates, and orders Optional values so
 * that missing values come first. Each factory method rejects null delegates up front and then
 * wraps them in one of the private nested classes. Those classes handle null arguments themselves,
 * so the comparison and equality delegates receive only non-null pairs.
 */
using System;
using System.Collections.Generic;

public static class ComparerFactory
{
    public static IComparer<T> CreateComparer<T>(Func<T, T, int> comparison)
    {
        if (comparison == null)
        {
            throw new ArgumentNullException("comparison");
        }

        return new FuncComparer<T>(comparison);
    }

    /// <summary>
    /// Items are equal by a projected key: two items are equal when they are the same reference, or
    /// when both are non-null and their keys match by the key's Equals. A null item hashes to 0.
    /// For example, with x =&gt; x.Length, "ab" and "cd" compare equal.
    /// </summary>
    public static IEqualityComparer<T> CreateComparer<T, TKey>(Func<T, TKey> keySelector)
    {
        if (keySelector == null)
        {
            throw new ArgumentNullException("keySelector");
        }

        return new FuncEqualityComparer<T>(
            (x, y) => ReferenceEquals(x, y) || (x != null && y != null && keySelector(x).Equals(keySelector(y))),
            x => x == null ? 0 : keySelector(x).GetHashCode());
    }

    public static IEqualityComparer<T> CreateEqualityComparer<T>(Func<T, T, bool> equals, Func<T, int> getHashCode)
    {
        if (equals == null)
        {
            throw new ArgumentNullException("equals");
        }

        if (getHashCode == null)
        {
            throw new ArgumentNullException("getHashCode");
        }

        return new FuncEqualityComparer<T>(equals, getHashCode);
    }

    /// <summary>
    /// Missing values sort before present ones: (none, 5) gives -1, (5, none) gives 1, and two
    /// missing values give 0. When both values are present, the default comparer for T decides.
    /// </summary>
    public static int CompareNullable<T>(Optional<T> x, Optional<T> y) where T : IComparable<T>
    {
        if (!x.HasValue() && !y.HasValue())
            return 0;
        else if (!x.HasValue())
            return -1;
        else if (!y.HasValue())
            return 1;

        return Comparer<T>.Default.Compare(x.Value, y.Value);
    }

    private sealed class FuncEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equals;
        private readonly Func<T, int> _getHashCode;

        public FuncEqualityComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
        {
            _equals = equals;
            _getHashCode = getHashCode;
        }

        public bool Equals(T x, T y)
        {
            if (x == null)
            {
                return y == null;
            }

            if (y == null)
            {
                return false;
            }

            return _equals(x, y);
        }

        public int GetHashCode(T x)
        {
            return _getHashCode(x);
        }
    }

    private sealed class FuncComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> _comparison;
        public FuncComparer(Func<T, T, int> comparison)
        {
            _comparison = comparison;
        }

        /// <summary>
        /// Null sorts before any non-null value and two nulls compare equal, so the delegate is
        /// reached only when both arguments are non-null.
        /// </summary>
        public int Compare(T x, T y)
        {
            if (x == null)
            {
                return y == null ? 0 : -1;
            }

            if (y == null)
            {
                return 1;
            }

            return _comparison(x, y);
        }
    }
}
