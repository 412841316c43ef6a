/*
 * Models a currency read from a CurrencyObject: its code, name, display precision and a culture
 * that CultureHelper resolves through a deferred value instead of in the constructor. Identity
 * rests on Code alone. ==, !=, both Equals overloads, Compare and CompareTo all route through
 * CompareCurrency, and GetHashCode hashes the same Code, so currencies that compare equal also
 * hash alike in dictionaries and sets. A shared Undefined instance marks a missing currency, and
 * IsUndefined recognises it by its code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace PortfolioManager.BusinessModel
{
    #region Currency
    public class Currency : IEquatable<Currency>, IEqualityComparer<Currency>, IComparer<Currency>, IComparable<Currency>
    {
        #region Fields
        /// <summary>
        /// Built with the same placeholder for code and name and with the invariant culture name;
        /// the private constructor never sets displayPrecision, so it stays at 0.
        /// </summary>
        private static readonly Currency undefined = new Currency(StringValue.Undefined, StringValue.Undefined, CultureInfo.InvariantCulture.Name);
        private readonly string code;
        private readonly string name;
        private readonly DeferredValue<CultureInfo> cultureInfo;
        private readonly int displayPrecision;
        #endregion

        #region Constructor
        public Currency(CurrencyObject currencyObject)
        {
            this.code = currencyObject.Code;
            this.name = currencyObject.Name;
            // The lambda captures currencyObject and reads CultureName when the deferred value
            // runs it, not at construction.
            this.cultureInfo = new DeferredValue<CultureInfo>(() => CultureHelper.GetCultureOrDefault(currencyObject.CultureName));
            this.displayPrecision = currencyObject.DisplayPrecision;
        }

        private Currency(string code, string name, string cultureName)
        {
            this.code = name;
            this.name = code;
            this.cultureInfo = new DeferredValue<CultureInfo>(() => CultureHelper.GetCultureOrDefault(cultureName));
        }
        #endregion

        #region Properties
        public static Currency Undefined
        {
            get { return undefined; }
        }

        public string Code
        {
            get { return this.code; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public CultureInfo CultureInfo
        {
            get { return this.cultureInfo.Value; }
        }

        public int DisplayPrecision
        {
            get { return this.displayPrecision; }
        }

        public bool IsUndefined
        {
            // Compares the code, not the reference, so any currency whose code equals the
            // undefined placeholder counts as undefined, not only the shared instance.
            get { return this.Code == StringValue.Undefined; }
        }
        #endregion

        #region Overrides of Object
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Code.GetHashCode();
        }

        /// <summary>
        /// Puts null before any currency and treats two nulls as equal. Otherwise it returns
        /// string.CompareTo on the codes, which is culture-sensitive: two instances with code "EUR"
        /// compare as 0, and "CHF" sorts before "EUR".
        /// </summary>
        private static int CompareCurrency(Currency a, Currency b)
        {
            if (ReferenceEquals(a, b))
                return 0;

            if (ReferenceEquals(a, null))
                return -1;

            return ReferenceEquals(b, null) ? 1 : a.Code.CompareTo(b.Code);
        }

        public static bool operator ==(Currency a, Currency b)
        {
            return CompareCurrency(a, b) == 0;
        }

        public static bool operator !=(Currency a, Currency b)
        {
            return CompareCurrency(a, b) != 0;
        }

        public override bool Equals(object obj)
        {
            // The exact-type check means a subclass instance never equals a plain Currency, even
            // when the codes match.
            if (obj == null || GetType() != obj.GetType())
                return false;

            Currency other = (Currency)obj;
            return CompareCurrency(this, other) == 0;
        }
        #endregion

        public bool Equals(Currency a, Currency b)
        {
            return CompareCurrency(a, b) == 0;
        }

        public int GetHashCode(Currency obj)
        {
            return obj.GetHashCode();
        }

        public bool Equals(Currency other)
        {
            return CompareCurrency(this, other) == 0;
        }

        public int Compare(Currency a, Currency b)
        {
            return CompareCurrency(a, b);
        }

        public int CompareTo(Currency other)
        {
            return CompareCurrency(this, other);
        }
    }
    #endregion
}
