/*
 * Holds one persisted exchange rate from a source currency to a target currency, linked to one or
 * more owning records: an open trade, a close trade, an account transaction, a payout, or either
 * of two trade expense links. The setters for these owner references share one pattern. Each skips
 * unchanged values, updates the field through AssociationHelper.SetAssociation, then raises
 * OnChanged with the old and new values. The currency references instead use XPO's
 * SetPropertyValue with named associations that match the rate lists on CurrencyObject. New
 * instances start with a neutral rate of 1, and IsConversionNeeded compares the two currency
 * codes.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// Stellt eine Umrechnung von Betraegen zwischen zwei Waehrungen auf Basis eines Umrechnungskurses dar.
    /// </summary>
    public class CurrencyConversionRateObject : ModelObjectBase, IModelEntity, ICurrencyConversionRate
    {
        /// <summary>
        /// The unit of work passed here becomes the XPO session in which this object is created,
        /// changed and committed.
        /// </summary>
        public CurrencyConversionRateObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Cache for the typed ID; it stays null until the getter first reads it.
        /// </summary>
        private TypeSafeObjectID<CurrencyConversionRateObject> typeSafeID;
        private OpenTradeBaseObject orderBaseObject;
        private CloseTradeBaseObject closeTradeBaseObject;
        private AccountTransactionObject accountTransactionObject;
        private PayoutObject payoutObject;
        private TradeExpenseObject toTradeCurrencyTradeExpenseObject;
        private TradeExpenseObject toAccountCurrencyTradeExpenseObject;
        private CurrencyObject sourceCurrency;
        private decimal conversionRate;
        private CurrencyObject targetCurrency;

        /// <summary>
        /// Liefert das fuer ein NonPersistent <see cref="TypeSafeObjectID"/> zu diesem Currency-Umrechnungskurs-Objekt zurueck.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<CurrencyConversionRateObject> TypeSafeCurrencyConversionRateObjectID
        {
            get
            {
                if (typeSafeID == null)
                {
                    // The cast is done once and its result is cached, so every later read returns
                    // the same ID instance.
                    typeSafeID = (TypeSafeObjectID<CurrencyConversionRateObject>)this;
                }
                return typeSafeID;
            }
        }
        // Attributes --------------------------------------------------------------------------------------------------
        /// <summary>
        /// Liefert oder setzt die Orderbasisobject-Objekt.
        /// </summary>
        public OpenTradeBaseObject OpenTradeBaseObject
        {
            get { return orderBaseObject; }
            set
            {
                // Unchanged values, including null replacing null, return early, so no association
                // update and no change notification happen.
                if (!EqualityComparer<OpenTradeBaseObject>.Default.Equals(orderBaseObject, value))
                {
                    // The previous value is saved because SetAssociation overwrites the field
                    // through the ref argument, and OnChanged needs both values.
                    OpenTradeBaseObject oldValue = orderBaseObject;
                    // The same lookup key is passed by the open trade, close trade, account
                    // transaction and payout setters.
                    AssociationHelper.SetAssociation(this, ref orderBaseObject, ResourceStrings.Lookup(-467416598), value);
                    OnChanged(nameof(OpenTradeBaseObject), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Liefert oder setzt das Objekt des schliessenden Trades.
        /// </summary>
        public CloseTradeBaseObject CloseTradeBaseObject
        {
            get { return closeTradeBaseObject; }
            set
            {
                // Same guard as the open trade setter: an equal value causes no update and no
                // notification.
                if (!EqualityComparer<CloseTradeBaseObject>.Default.Equals(closeTradeBaseObject, value))
                {
                    CloseTradeBaseObject oldValue = closeTradeBaseObject;
                    AssociationHelper.SetAssociation(this, ref closeTradeBaseObject, ResourceStrings.Lookup(-467416598), value);
                    OnChanged(nameof(CloseTradeBaseObject), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Liefert oder setzt das Kontotransaktionsobjekt.
        /// </summary>
        public AccountTransactionObject AccountTransactionObject
        {
            get { return accountTransactionObject; }
            set
            {
                // Same guard as the open trade setter: an equal value causes no update and no
                // notification.
                if (!EqualityComparer<AccountTransactionObject>.Default.Equals(accountTransactionObject, value))
                {
                    AccountTransactionObject oldValue = accountTransactionObject;
                    AssociationHelper.SetAssociation(this, ref accountTransactionObject, ResourceStrings.Lookup(-467416598), value);
                    OnChanged(nameof(AccountTransactionObject), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Liefert oder setzt die Ausschuettung, die fuer einen Wertpapierkurs gezahlt wurde.
        /// </summary>
        public PayoutObject PayoutObject
        {
            get { return payoutObject; }
            set
            {
                // Same guard as the open trade setter: an equal value causes no update and no
                // notification.
                if (!EqualityComparer<PayoutObject>.Default.Equals(payoutObject, value))
                {
                    PayoutObject oldValue = payoutObject;
                    AssociationHelper.SetAssociation(this, ref payoutObject, ResourceStrings.Lookup(-467416598), value);
                    OnChanged(nameof(PayoutObject), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Liefert oder setzt die Handelskosten für ein Trade.
        /// </summary>
        public TradeExpenseObject ToTradeCurrencyTradeExpenseObject
        {
            get { return toTradeCurrencyTradeExpenseObject; }
            set
            {
                if (!EqualityComparer<TradeExpenseObject>.Default.Equals(toTradeCurrencyTradeExpenseObject, value))
                {
                    TradeExpenseObject oldValue = toTradeCurrencyTradeExpenseObject;
                    // This link passes its own lookup key, which differs from the four owner
                    // setters above and from the account currency expense link.
                    AssociationHelper.SetAssociation(this, ref toTradeCurrencyTradeExpenseObject, ResourceStrings.Lookup(-467415614), value);
                    OnChanged(nameof(ToTradeCurrencyTradeExpenseObject), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Liefert oder setzt die Handelskosten für ein Trade.
        /// </summary>
        public TradeExpenseObject ToAccountCurrencyTradeExpenseObject
        {
            get { return toAccountCurrencyTradeExpenseObject; }
            set
            {
                if (!EqualityComparer<TradeExpenseObject>.Default.Equals(toAccountCurrencyTradeExpenseObject, value))
                {
                    TradeExpenseObject oldValue = toAccountCurrencyTradeExpenseObject;
                    // This link passes a third lookup key, distinct from the trade currency
                    // expense link, so the two expense references stay separate associations.
                    AssociationHelper.SetAssociation(this, ref toAccountCurrencyTradeExpenseObject, ResourceStrings.Lookup(-467415640), value);
                    OnChanged(nameof(ToAccountCurrencyTradeExpenseObject), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Quellwaehrung
        /// </summary>
        [Association("SourceCurrencyObject-SourceCurrencyConversionRateObjects")]
        public CurrencyObject SourceCurrencyObject
        {
            get { return sourceCurrency; }
            // Because of the association attribute, XPO also keeps the source currency's
            // SourceCurrencyConversionRateObjects list in step with this reference.
            set { SetPropertyValue(nameof(SourceCurrencyObject), ref sourceCurrency, value); }
        }

        /// <summary>
        /// Liefert oder setzt den Umrechnungskurs von der Quell- in die Zielwaehrung.
        /// </summary>
        [DbType("decimal(18, 10)")]
        public decimal ConversionRate
        {
            get { return conversionRate; }
            // The column type allows up to 18 digits, 10 of them after the decimal point, so a
            // rate such as 1.0845 fits and at most 8 digits remain before the point.
            set { SetPropertyValue(nameof(ConversionRate), ref conversionRate, value); }
        }

        /// <summary>
        /// Zielwaehrung
        /// </summary>
        [Association("TargetCurrencyObject-TargetCurrencyConversionRateObjects")]
        public CurrencyObject TargetCurrencyObject
        {
            get { return targetCurrency; }
            // As with the source currency, XPO keeps the target currency's
            // TargetCurrencyConversionRateObjects list in step with this reference.
            set { SetPropertyValue(nameof(TargetCurrencyObject), ref targetCurrency, value); }
        }

        /// <inheritdoc/>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // A new rate object starts at the neutral rate 1 until a real rate is assigned.
            ConversionRate = 1;
        }

        /// <summary>
        /// Liefert zurueck, ob Quell- und Zielwaehrung unterschiedliche Waehrungscodes haben.
        /// </summary>
        public bool IsConversionNeeded
        {
            // Uses C# string inequality, which is ordinal and case-sensitive: "EUR" against "EUR"
            // gives false, "EUR" against "USD" gives true, and "eur" against "EUR" also gives
            // true. If either currency reference is null, the access throws.
            get { return SourceCurrencyObject.Code != TargetCurrencyObject.Code; }
        }
    }
}
