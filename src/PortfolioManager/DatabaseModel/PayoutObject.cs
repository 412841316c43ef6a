/*
 * Persistent XPO record of a payout amount, linked to an income entry, an account and a currency
 * conversion rate. The income and account links are two-way associations set through
 * SetPropertyValue. The rate link is set through AssociationHelper, and its setter raises the
 * change notification itself.
 */
using System;
using System.Collections.Generic;

using DevExpress.Xpo;

using PortfolioManager.Core;


namespace PortfolioManager.DatabaseModel
{
    public class PayoutObject : ModelObjectBase
    {
        public PayoutObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created from this object on first read through an implicit conversion, then cached in
        /// this field; it is not stored in the database.
        /// </summary>
        TypeSafeObjectID<PayoutObject> typeSafePayoutObjectID;
        [NonPersistent]
        public TypeSafeObjectID<PayoutObject> TypeSafePayoutObjectID
        {
            get
            {
                if (typeSafePayoutObjectID == null)
                    typeSafePayoutObjectID = this;

                return typeSafePayoutObjectID;
            }
        }




        IncomeBaseObject incomeBaseObject;
        [Association(@"IncomeBaseObject-PayoutObjects")]
        public IncomeBaseObject IncomeBaseObject
        {
            get { return incomeBaseObject; }
            set { SetPropertyValue(nameof(IncomeBaseObject), ref incomeBaseObject, value); }
        }


        CurrencyConversionRateObject currencyConversionRateObject;
        /// <summary>
        /// ExplicitLoading asks XPO to fetch the referenced rate in the same query as this payout
        /// rather than in a separate one.
        /// </summary>
        [ExplicitLoading]
        public CurrencyConversionRateObject CurrencyConversionRateObject
        {
            get { return currencyConversionRateObject; }
            set
            {
                // Assigning the same reference, or null over null, skips both the association
                // update and the notification. oldValue is taken before the field is overwritten
                // so that OnChanged reports both the old and the new value.
                if (!EqualityComparer<CurrencyConversionRateObject>.Default.Equals(currencyConversionRateObject, value))
                {
                    var oldValue = currencyConversionRateObject;
                    AssociationHelper.SetAssociation(this, ref currencyConversionRateObject, nameof(PayoutObject), value);
                    OnChanged(nameof(CurrencyConversionRateObject), oldValue, value);
                }
            }
        }


        AccountObject accountObject;
        [Association(@"AccountObject-PayoutObjects")]
        public AccountObject AccountObject
        {
            get { return accountObject; }
            set { SetPropertyValue(nameof(AccountObject), ref accountObject, value); }
        }


        decimal amount;
        /// <summary>
        /// The column holds up to 12 integer digits and 6 fractional digits.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal Amount
        {
            get { return amount; }
            set { SetPropertyValue(nameof(Amount), ref amount, value); }
        }
    }
}
