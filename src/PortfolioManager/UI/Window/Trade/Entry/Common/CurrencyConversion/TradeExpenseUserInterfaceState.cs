/*
 * Groups four bindable flags that enable or disable the rate-availability and rate inputs for
 * conversion into the trade currency and into the account currency. Each setter hands its field by
 * reference and a lambda naming the property to SetProperty. Nothing here links one flag to
 * another, so each changes only when assigned directly.
 */
using PortfolioManager.Util.Binding;
using System.Linq.Expressions;

namespace PortfolioManager.UI.Window.Trade.Entry.Common.CurrencyConversion
{
  public  class TradeExpenseUserInterfaceState:SimpleBindableObject
    {
        /// <summary>
        /// All four fields default to false, so every input starts disabled until a flag is set to
        /// true.
        /// </summary>
        private bool isToTradeCurrencyConversionRateAvailableEnabled;
        private bool isToTradeCurrencyConversionRateEnabled;
        private bool isToAccountCurrencyConversionRateAvailableEnabled;
        private bool isToAccountCurrencyConversionRateEnabled;
        public bool IsToTradeCurrencyConversionRateAvailableEnabled
        {
            get { return isToTradeCurrencyConversionRateAvailableEnabled; }
            set { SetProperty(ref isToTradeCurrencyConversionRateAvailableEnabled, value, () => IsToTradeCurrencyConversionRateAvailableEnabled); }
        }

        public bool IsToTradeCurrencyConversionRateEnabled
        {
            get { return isToTradeCurrencyConversionRateEnabled; }
            set { SetProperty(ref isToTradeCurrencyConversionRateEnabled, value, () => IsToTradeCurrencyConversionRateEnabled); }
        }

    
        public bool IsToAccountCurrencyConversionRateAvailableEnabled
        {
            get { return isToAccountCurrencyConversionRateAvailableEnabled; }
            set { SetProperty(ref isToAccountCurrencyConversionRateAvailableEnabled, value, () => IsToAccountCurrencyConversionRateAvailableEnabled); }
        }

        public bool IsToAccountCurrencyConversionRateEnabled
        {
            get { return isToAccountCurrencyConversionRateEnabled; }
            set { SetProperty(ref isToAccountCurrencyConversionRateEnabled, value, () => IsToAccountCurrencyConversionRateEnabled); }
        }
    }
}
