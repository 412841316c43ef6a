/*
 * Holds four bool flags that a view can bind to in order to enable or disable its
 * currency-conversion-rate controls, one "available" and one plain flag for each of the trade and
 * account currency. No flag reads or changes another. Each setter hands
 * SimpleBindableObject.SetProperty four things: its field, the new value, a lambda yielding the
 * property name through Get, and a one-member anonymous object. SetProperty passes these on to its
 * PropertyChangeNotifier.
 */
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    /// <summary>
    /// Use this model to store the UI state of the TradeEntry-View.
    /// </summary>
    public class TradeExpenseUserInterfaceState :
        SimpleBindableObject
    {
        #region Fields

        private bool _isToTradeCurrencyConversionRateAvailableEnabled;

        private bool _isToTradeCurrencyConversionRateEnabled;

        private bool _isToAccountCurrencyConversionRateAvailableEnabled;

        private bool _isToAccountCurrencyConversionRateEnabled;

        #endregion Fields

        #region Properties

        public bool IsToTradeCurrencyConversionRateAvailableEnabled
        {
            get
            {
                return _isToTradeCurrencyConversionRateAvailableEnabled;
            }
            set
            {
                // The anonymous object has one member named after this property. Its presence
                // selects the SetProperty overload that takes a name generator and an anonymous
                // instance. The three setters below repeat the pattern, so a renamed property must
                // be renamed in its Get lambda and in its anonymous member alike.
                SetProperty(ref _isToTradeCurrencyConversionRateAvailableEnabled, value,
                    () => Get(() => IsToTradeCurrencyConversionRateAvailableEnabled),
                    new { IsToTradeCurrencyConversionRateAvailableEnabled });
            }
        }

        public bool IsToTradeCurrencyConversionRateEnabled
        {
            get
            {
                return _isToTradeCurrencyConversionRateEnabled;
            }
            set
            {
                SetProperty(ref _isToTradeCurrencyConversionRateEnabled, value,
                     () => Get(() => IsToTradeCurrencyConversionRateEnabled),
                     new { IsToTradeCurrencyConversionRateEnabled });
            }
        }

        public bool IsToAccountCurrencyConversionRateAvailableEnabled
        {
            get
            {
                return _isToAccountCurrencyConversionRateAvailableEnabled;
            }
            set
            {
                SetProperty(ref _isToAccountCurrencyConversionRateAvailableEnabled, value,
                    () => Get(() => IsToAccountCurrencyConversionRateAvailableEnabled),
                    new { IsToAccountCurrencyConversionRateAvailableEnabled });
            }
        }

        public bool IsToAccountCurrencyConversionRateEnabled
        {
            get
            {
                return _isToAccountCurrencyConversionRateEnabled;
            }
            set
            {
                SetProperty(ref _isToAccountCurrencyConversionRateEnabled, value,
                    () => Get(() => IsToAccountCurrencyConversionRateEnabled),
                    new { IsToAccountCurrencyConversionRateEnabled });
            }
        }

        #endregion Properties
    }
}
