/*
 * Holds the bindable state of a trade expense's currency conversion: whether it is enabled,
 * whether the expense's date/time or account differs, the currencies involved, and whether each of
 * two conversion rates is available. Each settable property stores its field through SetProperty,
 * passing the field by reference and a lambda naming the property. IsValid has no field and is
 * worked out from CurrencyObject on each read.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;
using System.Linq.Expressions;

namespace PortfolioManager.UI.Window.Trade.Entry.Common.CurrencyConversion
{
   public  class TradeExpenseState:SimpleBindableObject
    {
        private bool isEnabled;
        private bool isTransactionDateTimeDifferent;
        private bool isAccountDifferent;
        private CurrencyObject accountCurrencyObject;
        private CurrencyObject currencyObject;

        /// <summary>
        /// These two flags are independent. One covers the rate into the trade currency and the
        /// other the rate into the account currency, and neither changes when the other is set.
        /// </summary>
        private bool isToTradeCurrencyCurrencyConversionRateAvailable;

        private bool isToAccountCurrencyCurrencyConversionRateAvailable;

        /// <summary>
        /// Assigning false through the property, not the field, sends the starting value through
        /// SetProperty even though the field already defaults to false.
        /// </summary>
        public TradeExpenseState()
        {
            IsEnabled = false;
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set {

                SetProperty(ref isEnabled, value, () => IsEnabled);
            }
        }


        /// <summary>
        /// Only CurrencyObject must be non-null, so a null AccountCurrencyObject still gives true.
        /// No setter names IsValid in a SetProperty call, so it is recomputed only when read.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return new object[]
                {
                    CurrencyObject
                }.AreAllNotNull();
            }
        }

        public bool IsTransactionDateTimeDifferent
        {
            get { return isTransactionDateTimeDifferent; }
            set { SetProperty(ref isTransactionDateTimeDifferent, value, () => IsTransactionDateTimeDifferent); }
        }

        public bool IsAccountDifferent
        {
            get { return isAccountDifferent; }
            set { SetProperty(ref isAccountDifferent, value, () => IsAccountDifferent); }
        }

        public CurrencyObject AccountCurrencyObject
        {
            get { return accountCurrencyObject; }
            set { SetProperty(ref accountCurrencyObject, value, () => AccountCurrencyObject); }
        }

        public CurrencyObject CurrencyObject
        {
            get { return currencyObject; }
            set { SetProperty(ref currencyObject, value, () => CurrencyObject); }
        }

        public bool IsToTradeCurrencyCurrencyConversionRateAvailable
        {
            get { return isToTradeCurrencyCurrencyConversionRateAvailable; }
            set { SetProperty(ref isToTradeCurrencyCurrencyConversionRateAvailable, value, () => IsToTradeCurrencyCurrencyConversionRateAvailable); }
        }

        public bool IsToAccountCurrencyCurrencyConversionRateAvailable
        {
            get { return isToAccountCurrencyCurrencyConversionRateAvailable; }
            set { SetProperty(ref isToAccountCurrencyCurrencyConversionRateAvailable, value, () => IsToAccountCurrencyCurrencyConversionRateAvailable); }
        }
    }
}
