/*
 * Value key for a market made of its type and name. Equality, hashing and ordering all go through
 * one private comparison, so the operators, the Equals overloads and the comparer methods agree.
 * Instances can also serve as IEqualityComparer and IComparer objects; those methods ignore the
 * instance's own fields, so any instance can act as the comparer for sorted or hashed collections.
 */
using PortfolioManager.DatabaseModel;

using System;
using System.Collections.Generic;

namespace PortfolioManager.Core
{
    public sealed class MarketIdentifier : IEquatable<MarketIdentifier>, IEqualityComparer<MarketIdentifier>, IComparer<MarketIdentifier>, IComparable<MarketIdentifier>
    {
        public MarketIdentifier(MarketType marketType, string marketName)
        {
            this.marketType = marketType;
            this.marketName = marketName;
        }

        public MarketType MarketType => marketType;

        public string MarketName => marketName;

        public override int GetHashCode()
        {
            return HashCodeHelper.CombineHash(MarketType.GetHashCode(), MarketName.GetHashCode());
        }

        /// <summary>
        /// Orders by MarketType first and then by name via string.CompareTo, so (A, "X") sorts
        /// before (B, "A") whenever A precedes B, whatever the names. A null sorts before any
        /// non-null, and two nulls or the same reference compare equal.
        /// </summary>
        private static int CompareIdentifiers(MarketIdentifier left, MarketIdentifier right)
        {
            if (ReferenceEquals(left, right))
            {
                return 0;
            }

            if (ReferenceEquals(left, null))
            {
                return -1;
            }

            if (ReferenceEquals(right, null))
            {
                return +1;
            }

            if (left.MarketType != right.MarketType)
            {
                return left.MarketType.CompareTo(right.MarketType);
            }

            if (left.MarketName != right.MarketName)
            {
                return left.MarketName.CompareTo(right.MarketName);
            }

            return 0;
        }

        /// <summary>
        /// Because the comparison handles nulls first, null == null is true and null == instance is
        /// false without throwing.
        /// </summary>
        public static bool operator ==(MarketIdentifier left, MarketIdentifier right)
        {
            return CompareIdentifiers(left, right) == 0;
        }

        public static bool operator !=(MarketIdentifier left, MarketIdentifier right)
        {
            return CompareIdentifiers(left, right) != 0;
        }

        /// <summary>
        /// The runtime type check rejects null and any other type; since the class is sealed, only
        /// MarketIdentifier instances get past it.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && GetType() == obj.GetType())
            {
                MarketIdentifier right = (MarketIdentifier)obj;
                return CompareIdentifiers(this, right) == 0;
            }

            return false;
        }

        public bool Equals(MarketIdentifier x, MarketIdentifier y)
        {
            return CompareIdentifiers(x, y) == 0;
        }

        public int GetHashCode(MarketIdentifier obj)
        {
            return obj.GetHashCode();
        }

        public bool Equals(MarketIdentifier other)
        {
            return CompareIdentifiers(this, other) == 0;
        }

        public int Compare(MarketIdentifier x, MarketIdentifier y)
        {
            return CompareIdentifiers(x, y);
        }

        public int CompareTo(MarketIdentifier other)
        {
            return CompareIdentifiers(this, other);
        }

        private readonly MarketType marketType;
        private readonly string marketName;
    }
}
