/*
 * Provides two reusable building blocks: a base for collections that can be read but not changed,
 * and a two-case Either value. Subclasses of the read-only base implement only counting,
 * membership, copying and enumeration, while Add, Clear and Remove throw NotSupportedException.
 * EitherFactory wraps a left or a right value behind the same IEither interface, and Map and Bind
 * transform only right values, so a chain stops changing data once a left appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public abstract class AbstractReadOnlyCollection<T0> : ICollection<T0>, IEnumerable<T0>, IEnumerable
{
    public abstract int Count { get; }
    /// <summary>
    /// Always true, so callers can check it before trying Add, Clear or Remove, each of which
    /// throws.
    /// </summary>
    public bool IsReadOnly => true;
    public abstract bool Contains(T0 item);
    public abstract void CopyTo(T0[] array, int arrayIndex);
    public abstract IEnumerator<T0> GetEnumerator();

    public void Add(T0 item)
    {
        throw new NotSupportedException(ResourceStrings.Lookup(-467428570));
    }

    public void Clear()
    {
        throw new NotSupportedException(ResourceStrings.Lookup(-467428570));
    }

    public bool Remove(T0 item)
    {
        throw new NotSupportedException(ResourceStrings.Lookup(-467428570));
    }

    /// <summary>
    /// Non-generic enumeration reuses the generic enumerator, so subclasses implement iteration
    /// once.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}

internal static class EitherFactory
{
    public static IEither<LeftT, RightT> Left<LeftT, RightT>(LeftT left)
    {
        return new LeftEither<LeftT, RightT>(left);
    }

    public static IEither<LeftT, RightT> Right<LeftT, RightT>(RightT right)
    {
        return new RightEither<LeftT, RightT>(right);
    }

    private sealed class LeftEither<T0, T1> : IEither<T0, T1>
    {
        private readonly T0 leftValue;

        public LeftEither(T0 left) // Constructor
        {
            leftValue = left;
        }

        /// <summary>
        /// Only the left delegate is checked and called; right may be null here because a left
        /// value never reaches it.
        /// </summary>
        public T Match<T>(System.Func<T0, T> left, System.Func<T1, T> right)
        {
            if (left == null) // checks for param error
            {
                throw new System.ArgumentNullException(ResourceStrings.Lookup(-467615993));
            }

            System.Func<T0, T> @as = left;

            return @as((leftValue));
        }

        public void Match(System.Action<T0> left, System.Action<T1> right)
        {
            if (left == null)
            {
                throw new ArgumentNullException(ResourceStrings.Lookup(-467615982));
            }

            System.Action<T0> @as = left;
            @as((leftValue));
        }

        public
            IEither<T0, T> Map<T>(System.Func<T1, T> right)
        {
            if (right == null) // checks for param error
            {
                throw new System.ArgumentNullException(ResourceStrings.Lookup(-467615959));
            }

            // The mapping function is never invoked; the left value is rewrapped under the new
            // right type, so Left(5) mapped with any function stays Left(5).
            return EitherFactory.Left<T0, T>(leftValue);
        }

        public
            IEither<T0, T> Bind<T>(System.Func<T1, IEither<T0, T>> right)
        {
            if (right == null) // checks for param error
            {
                throw new ArgumentNullException(ResourceStrings.Lookup(-467615964));
            }

            // Like Map, this skips the binder and carries the left value forward, which
            // short-circuits a Bind chain.
            return EitherFactory.Left<T0, T>(leftValue);
        }
    }

    private sealed
            class RightEither<T0, T1> : IEither<T0, T1>
    {
        private readonly T1 rightValue;
        public RightEither(T1 right)
        {
            rightValue = right;
        }

        /// <summary>
        /// Mirror of the left case: only right is checked and invoked, so left may be null.
        /// </summary>
        public T Match<T>(System.Func<T0, T> left, System.Func<T1, T> right)
        {
            if (right == null) // checks for param error
            {
                throw new ArgumentNullException(ResourceStrings.Lookup(-467615949));
            }
            System.Func<T1, T> @as = right;

            return @as((rightValue));
        }

        public void Match(System.Action<T0> left, System.Action<T1> right)
        {
            if (right == null)
            {
                throw new ArgumentNullException(ResourceStrings.Lookup(-467616562));
            }

            System.Action<T1> @as = right;
            @as(rightValue);
        }

        public
            IEither<T0, T> Map<T>(System.Func<T1, T> right)
        {
            if (right == null) // checks for param error
            {
                throw new ArgumentNullException(ResourceStrings.Lookup(-467616571));
            }

            System.Func<T1, T> @as = right;

            // The result is wrapped again as a right value, so Right(2) mapped with x => x * 3
            // gives Right(6).
            return EitherFactory.Right<T0, T>(@as((rightValue)));
        }

        public
            IEither<T0, T> Bind<T>(System.Func<T1, IEither<T0, T>> right)
        {
            if (right == null) // checks for param error
            {
                throw new ArgumentNullException(ResourceStrings.Lookup(-467616560));
            }

            System.Func<T1, IEither<T0, T>> @as = right;

            // Returns the binder's own Either unchanged, so the function decides whether the chain
            // continues as right or switches to left.
            return @as(rightValue);
        }
    }
}
