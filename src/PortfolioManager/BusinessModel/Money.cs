/*
 * Money is an immutable amount: a Currency paired with a nullable decimal, where null marks an
 * empty amount that has no figure. The arithmetic operators combine Money with another Money or
 * with an int, long, double or decimal, and any empty operand makes the result empty. Scalar
 * operations keep the Money operand's currency, while Money-with-Money operations go through
 * GetCurrency, which falls back to Currency.Undefined when the currency codes differ. Division
 * hands both operands to DecimalMath.SafeDivideDn. Equality, ordering and the comparer interfaces
 * all route through CompareCore, which orders by currency first and then by value, with empty
 * amounts first. Format turns the value into text using the currency's display precision and
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    /// <summary>
    /// One type serves as the value, its own equality comparer and its own IComparer, so the same
    /// instance can be handed to collections or sort calls that expect either interface.
    /// </summary>
    public sealed class Money : IEquatable<Money>, IEqualityComparer<Money>, IComparer<Money>, IComparable, IComparable<Money>
    {
        /// <summary>
        /// Set only in the constructors and never reassigned, so a Money never changes currency
        /// after creation.
        /// </summary>
        private readonly Currency currency;
        /// <summary>
        /// Null means an empty amount; every operator and comparison below treats it as a separate
        /// state and never as zero.
        /// </summary>
        private readonly decimal? value;

        /// <summary>
        /// Builds the Currency from the database-side CurrencyObject, so callers holding a data
        /// record need not build one themselves.
        /// </summary>
        public Money(CurrencyObject currencyObject, decimal? value)
        {
            var currency = new Currency(currencyObject);
            this.currency = currency;
            this.value = value;
        }

        public Money(Currency currency, decimal? value)
        {
            this.currency = currency;
            this.value = value;
        }

        /// <summary>
        /// An empty amount in the currency: Value is null (IsNaN), as where no figure exists yet.
        /// </summary>
        public Money(Currency currency) : this(currency, null)
        {
        }

        public Currency Currency
        {
            get
            {
                return currency;
            }
        }

        public decimal? Value
        {
            get
            {
                return value;
            }
        }
        /// <summary>
        /// Reads an empty amount as 0, so sums built from this property treat missing figures as
        /// zero rather than propagating emptiness.
        /// </summary>
        public decimal ValueOrDefault
        {
            get
            {
                decimal? value = Value;
                return value.HasValue ? value.GetValueOrDefault() : 0;
            }
        }
        /// <summary>
        /// Gives the same text as ToString, an empty string when the amount is empty.
        /// </summary>
        public string FormattedValue
        {
            get
            {
                return Format();
            }
        }

        public bool IsPositive
        {
            get
            {
                decimal? value = Value;
                // GetValueOrDefault turns null into 0, so an empty amount fails the > 0 test; the
                // HasValue check keeps the rule explicit.
                return value.GetValueOrDefault() > 0 && value.HasValue;
            }
        }

        public bool IsNegative
        {
            get
            {
                decimal? value = Value;
                return value.GetValueOrDefault() < 0 && value.HasValue;
            }
        }

        public bool IsZero
        {
            get
            {
                decimal? value = Value;
                // The HasValue check matters here: without it an empty amount would read as 0 and
                // count as zero, so an empty amount is neither positive, negative nor zero.
                return value.GetValueOrDefault() == 0 && value.HasValue;
            }
        }

        public bool IsNaN
        {
            get
            {
                return !Value.HasValue;
            }
        }

        /// <summary>
        /// Lifted comparison on nullable decimals gives false when either side is null, so an empty
        /// amount is neither greater nor less than any double.
        /// </summary>
        public static bool operator >(Money m1, double m2) { return m1.Value > DecimalConverter.ToNullableDecimal(m2); }
        public static bool operator <(Money m1, double m2) { return m1.Value < DecimalConverter.ToNullableDecimal(m2); }

        /// <summary>
        /// Multiplying two amounts keeps the currency only when both share a code; for example 2
        /// and 3 in the same currency give 6 in that currency, while differing codes give 6 in
        /// Currency.Undefined.
        /// </summary>
        public static Money operator *(Money m1, Money m2)
        {
            decimal? a = m1.Value;
            decimal? b = m2.Value;
            Currency currency = GetCurrency(m1, m2);

            decimal? value = (a == null || b == null) ? (decimal?)null : a * b;
            return new Money(currency, value);
        }
        public static Money operator *(Money m1, int m2)
        {
            var currency = m1.currency;
            decimal? a = m1.Value;
            // An int widens to decimal without loss, so only the Money operand can make the result
            // empty.
            decimal b = m2;
            decimal? value = (a == null) ? (decimal?)null : a * b;
            return new Money(currency, value);
        }
        public static Money operator *(int m1, Money m2)
        {
            var currency = m2.currency;
            decimal a = m1;
            decimal? b = m2.Value;
            decimal? value = (b == null) ? (decimal?)null : a * b;
            return new Money(currency, value);
        }
        public static Money operator *(Money m1, long m2)
        {
            var currency = m1.currency;
            decimal? a = m1.Value;
            decimal b = m2;
            decimal? value = (a == null) ? (decimal?)null : a * b;
            return new Money(currency, value);
        }
        public static Money operator *(long m1, Money m2)
        {
            var currency = m2.currency;
            decimal a = m1;
            decimal? b = m2.Value;
            decimal? value = (b == null) ? (decimal?)null : a * b;
            return new Money(currency, value);
        }
        public static Money operator *(Money m1, double m2)
        {
            decimal? a = m1.Value;
            // The double is converted to a nullable decimal first; if that conversion yields null,
            // the result is empty just as if the amount were empty.
            decimal? b = DecimalConverter.ToNullableDecimal(m2);
            Currency currency = m1.Currency;

            decimal? value = (a == null || b == null) ? (decimal?)null : a * b;
            return new Money(currency, value);
        }
        public static Money operator *(double m1, Money m2)
        {
            decimal? a = DecimalConverter.ToNullableDecimal(m1);
            decimal? b = m2.Value;
            Currency currency = m2.Currency;

            decimal? value = (a == null || b == null) ? (decimal?)null : a * b;
            return new Money(currency, value);
        }
        public static Money operator *(Money m1, decimal m2)
        {
            var currency = m1.currency;
            decimal? a = m1.Value;
            decimal b = m2;
            decimal? value = (a == null) ? (decimal?)null : a * b;
            return new Money(currency, value);
        }
        public static Money operator *(decimal m1, Money m2)
        {
            var currency = m2.currency;
            decimal a = m1;
            decimal? b = m2.Value;
            decimal? value = (b == null) ? (decimal?)null : a * b;
            return new Money(currency, value);
        }
        public static Money operator /(Money m1, Money m2)
        {
            Currency currency = GetCurrency(m1, m2);

            // Both nullable values go to SafeDivideDn, which decides the result for an empty
            // operand or a zero divisor; the currency follows the same matching rule as
            // multiplication.
            return new Money(currency, DecimalMath.SafeDivideDn(m1.Value, m2.Value));
        }
        public static Money operator /(Money m1, int m2)
        {
            // Scalar division keeps the Money operand's currency, whichever side it stands on.
            return new Money(m1.Currency, DecimalMath.SafeDivideDn(m1.Value, m2));
        }
        public static Money operator /(int m1, Money m2)
        {
            return new Money(m2.Currency, DecimalMath.SafeDivideDn(m1, m2.Value));
        }
        public static Money operator /(Money m1, long m2)
        {
            return new Money(m1.Currency, DecimalMath.SafeDivideDn(m1.Value, m2));
        }
        public static Money operator /(long m1, Money m2)
        {
            return new Money(m2.Currency, DecimalMath.SafeDivideDn(m1, m2.Value));
        }
        public static Money operator /(Money m1, double m2)
        {
            // The double divisor is converted to a nullable decimal before the division, like the
            // double overloads of the other operators.
            return new Money(m1.Currency, DecimalMath.SafeDivideDn(m1.Value, DecimalConverter.ToNullableDecimal(m2)));
        }
        public static Money operator /(double m1, Money m2)
        {
            return new Money(m2.Currency, DecimalMath.SafeDivideDn(DecimalConverter.ToNullableDecimal(m1), m2.Value));
        }
        public static Money operator /(Money m1, decimal m2)
        {
            return new Money(m1.Currency, DecimalMath.SafeDivideDn(m1.Value, m2));
        }
        public static Money operator /(decimal m1, Money m2)
        {
            return new Money(m2.Currency, DecimalMath.SafeDivideDn(m1, m2.Value));
        }
        public static Money operator +(Money m1, int m2)
        {
            var currency = m1.currency;
            decimal? a = m1.Value;
            decimal b = m2;
            // The scalar is added as a plain number in the amount's currency; for example an
            // amount of 10 plus 5 gives 15 in the same currency, and an empty amount plus 5 stays
            // empty.
            decimal? value = (a == null) ? (decimal?)null : a + b;
            return new Money(currency, value);
        }
        public static Money operator +(int m1, Money m2)
        {
            var currency = m2.currency;
            decimal a = m1;
            decimal? b = m2.Value;
            decimal? value = (b == null) ? (decimal?)null : a + b;
            return new Money(currency, value);
        }
        public static Money operator +(Money m1, long m2)
        {
            var currency = m1.currency;
            decimal? a = m1.Value;
            decimal b = m2;
            decimal? value = (a == null) ? (decimal?)null : a + b;
            return new Money(currency, value);
        }
        public static Money operator +(long m1, Money m2)
        {
            var currency = m2.currency;
            decimal a = m1;
            decimal? b = m2.Value;
            decimal? value = (b == null) ? (decimal?)null : a + b;
            return new Money(currency, value);
        }
        public static Money operator +(Money m1, double m2)
        {
            decimal? a = m1.Value;
            decimal? b = DecimalConverter.ToNullableDecimal(m2);
            Currency currency = m1.Currency;

            decimal? value = (a == null || b == null) ? (decimal?)null : a + b;
            return new Money(currency, value);
        }
        public static Money operator +(double m1, Money m2)
        {
            decimal? a = DecimalConverter.ToNullableDecimal(m1);
            decimal? b = m2.Value;
            Currency currency = m2.Currency;

            decimal? value = (a == null || b == null) ? (decimal?)null : a + b;
            return new Money(currency, value);
        }
        public static Money operator +(Money m1, decimal m2)
        {
            var currency = m1.currency;
            decimal? a = m1.Value;
            decimal b = m2;
            decimal? value = (a == null) ? (decimal?)null : a + b;
            return new Money(currency, value);
        }
        public static Money operator +(decimal m1, Money m2)
        {
            var currency = m2.currency;
            decimal a = m1;
            decimal? b = m2.Value;
            decimal? value = (b == null) ? (decimal?)null : a + b;
            return new Money(currency, value);
        }
        /// <summary>
        /// The sum is computed even when the currency codes differ, with no conversion between
        /// them; the result then carries Currency.Undefined, so 10 in one currency plus 5 in
        /// another gives 15 in Currency.Undefined.
        /// </summary>
        public static Money operator +(Money m1, Money m2)
        {
            decimal? a = m1.Value;
            decimal? b = m2.Value;

            Currency currency = GetCurrency(m1, m2);
            decimal? value = (a == null || b == null) ? (decimal?)null : a + b;
            return new Money(currency, value);
        }
        public static Money operator -(Money m1, Money m2)
        {
            decimal? a = m1.Value;
            decimal? b = m2.Value;
            Currency currency = GetCurrency(m1, m2);

            // As with addition, either empty operand yields an empty difference, and mismatched
            // codes give Currency.Undefined.
            decimal? value = a == null || b == null ? (decimal?)null : a - b;
            return new Money(currency, value);
        }
        public static Money operator -(Money m1, int m2)
        {
            var currency = m1.currency;
            decimal? a = m1.Value;
            decimal b = m2;
            decimal? value = (a == null) ? (decimal?)null : a - b;
            return new Money(currency, value);
        }
        public static Money operator -(int m1, Money m2)
        {
            var currency = m2.currency;
            decimal a = m1;
            decimal? b = m2.Value;
            // With the scalar on the left the order is kept: 10 minus an amount of 3 gives 7, not
            // -7.
            decimal? value = (b == null) ? (decimal?)null : a - b;
            return new Money(currency, value);
        }
        public static Money operator -(Money m1, long m2)
        {
            var currency = m1.currency;
            decimal? a = m1.Value;
            decimal b = m2;
            decimal? value = (a == null) ? (decimal?)null : a - b;
            return new Money(currency, value);
        }
        public static Money operator -(long m1, Money m2)
        {
            var currency = m2.currency;
            decimal a = m1;
            decimal? b = m2.Value;
            decimal? value = (b == null) ? (decimal?)null : a - b;
            return new Money(currency, value);
        }
        public static Money operator -(Money m1, double m2)
        {
            decimal? a = m1.Value;
            decimal? b = DecimalConverter.ToNullableDecimal(m2);
            Currency currency = m1.Currency;

            decimal? value = (a == null || b == null) ? (decimal?)null : a - b;
            return new Money(currency, value);
        }
        public static Money operator -(double m1, Money m2)
        {
            decimal? a = DecimalConverter.ToNullableDecimal(m1);
            decimal? b = m2.Value;
            Currency currency = m2.Currency;

            decimal? value = (a == null || b == null) ? (decimal?)null : a - b;
            return new Money(currency, value);
        }
        public static Money operator -(Money m1, decimal m2)
        {
            var currency = m1.currency;
            decimal? a = m1.Value;
            decimal b = m2;
            decimal? value = (a == null) ? (decimal?)null : a - b;
            return new Money(currency, value);
        }
        public static Money operator -(decimal m1, Money m2)
        {
            var currency = m2.currency;
            decimal a = m1;
            decimal? b = m2.Value;
            decimal? value = (b == null) ? (decimal?)null : a - b;
            return new Money(currency, value);
        }
        /// <summary>
        /// Keeps emptiness: an empty amount converts to null.
        /// </summary>
        public static implicit operator Decimal?(Money m1)
        {
            return m1.Value;
        }
        /// <summary>
        /// Unlike the nullable conversion, an empty amount becomes 0 here through ValueOrDefault.
        /// </summary>
        public static implicit operator decimal(Money m1)
        {
            return m1.ValueOrDefault;
        }

        /// <summary>
        /// Currencies match by their Code, not by reference, and the left operand's Currency
        /// instance is reused when they do.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Currency GetCurrency(Money a, Money b)
        {
            if (a.Currency.Code == b.Currency.Code)
                return a.Currency;

            return Currency.Undefined;
        }

        public override string ToString()
        {
            return Format();
        }

        /// <summary>
        /// Builds a composite format such as "{0:N2}" when DisplayPrecision is 2, so 1234.5 is
        /// shown with two decimals and the currency culture's group and decimal separators; an
        /// empty amount formats as an empty string.
        /// </summary>
        private string Format()
        {
            if (Value != null)
            {
                string format = "{0:N" + Currency.DisplayPrecision + "}";
                
                return string.Format(Currency.CultureInfo, format, Value);
            }
            return "";
        }

        /// <summary>
        /// Combines the currency's hash with the value's; a null Nullable&lt;decimal&gt; hashes to
        /// 0, so every empty amount in a given currency hashes alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.CombineHash(Currency.GetHashCode(), Value.GetHashCode());
        }

        /// <summary>
        /// Defines the single ordering used by every equality and comparison member: null
        /// references first, then currencies in Currency.CompareTo order, then within one currency
        /// empty amounts before any value, then values numerically. For example an empty amount
        /// compared with -5 in the same currency gives -1.
        /// </summary>
        private static int CompareCore(Money a, Money b)
        {
            // If a and b both refer to the same object or are both null,
            // they are equal.
            if (ReferenceEquals(a, b))
                return 0;

            // If a is null (and b is not), it is less than b.
            if (ReferenceEquals(a, null))
                return -1;

            // If b is null (and a is not), a is greater than b.
            if (ReferenceEquals(b, null))
                return 1;

            // Currency decides the order before value, so amounts in different currencies never
            // compare as equal, whatever their figures.
            int result = a.Currency.CompareTo(b.Currency);
            if (result == 0)
            {
                // Two empty amounts in the same currency compare equal, so == returns true for
                // them.
                if (!a.Value.HasValue)
                {
                    if (!b.Value.HasValue)
                        return 0;
                }

                // Only one side can be empty at this point, and that side sorts lower.
                if (!a.Value.HasValue)
                    return -1;

                if (!b.Value.HasValue)
                    return 1;

                // Both values are known to exist here, so reading Value.Value cannot throw.
                decimal valueA = a.Value.Value;
                return valueA.CompareTo(b.Value.Value);
            }
            return result;
        }

        /// <summary>
        /// Routing through CompareCore makes null == null true and lets either operand be a null
        /// reference.
        /// </summary>
        public static bool operator ==(Money a, Money b)
        {
            return CompareCore(a, b) == 0;
        }

        public static bool operator !=(Money a, Money b)
        {
            return CompareCore(a, b) != 0;
        }

        public override bool Equals(object obj)
        {
            // The exact type check rejects null and objects of any other type; the class is
            // sealed, so no subclass can reach the cast.
            if (obj != null && this.GetType() == obj.GetType())
            {
                Money m = (Money)obj;
                return CompareCore(this, m) == 0;
            }

            return false;
        }

        /// <summary>
        /// The IEqualityComparer form ignores this instance and compares only its two arguments.
        /// </summary>
        public bool Equals(Money a, Money b)
        {
            return CompareCore(a, b) == 0;
        }

        /// <summary>
        /// Delegates to the instance hash so the comparer form agrees with Equals(object) and the
        /// operators.
        /// </summary>
        public int GetHashCode(Money obj)
        {
            return obj.GetHashCode();
        }

        #region IEquatable<Money>
        public bool Equals(Money other)
        {
            return CompareCore(this, other) == 0;
        }
        #endregion IEquatable<Money>

        #region IComparer<Money>
        /// <summary>
        /// Gives the same ordering as CompareTo, so a Money instance can be passed wherever an
        /// IComparer&lt;Money&gt; is expected.
        /// </summary>
        public int Compare(Money a, Money b)
        {
            return CompareCore(a, b);
        }
        #endregion IComparer<Money>

        #region IComparable<Money>
        public int CompareTo(Money other)
        {
            return CompareCore(this, other);
        }
        #endregion IComparable<Money>

        #region IComparable
        /// <summary>
        /// A non-Money argument becomes null through the as cast, and CompareCore then ranks this
        /// instance greater than it instead of throwing.
        /// </summary>
        public int CompareTo(object obj)
        {
            var m = obj as Money;
            return CompareCore(this, m);
        }
        #endregion IComparable
    }
}
