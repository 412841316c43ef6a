/*
 * Holds the bindable state of a trade's currency conversion: an enabled flag and the trade and
 * account currencies, with every assignment routed through SetProperty.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;
using System.Linq.Expressions;

namespace PortfolioManager.UI.Window.Trade.Entry.Common.CurrencyConversion
{
    public class TradeState : SimpleBindableObject
    {
        private bool isEnabled;
        private CurrencyObject currencyObject;
        private CurrencyObject accountCurrencyObject;
        /// <summary>
        /// Starts disabled, and the false value passes through the IsEnabled setter.
        /// </summary>
        public TradeState()
        {
            IsEnabled = false;
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {

                SetProperty(ref isEnabled, value, () => IsEnabled);
            }
        }

        /// <summary>
        /// Both currencies must be non-null. If CurrencyObject is set but AccountCurrencyObject is
        /// null, this returns false, while the expense state returns true for the same pair.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return new object[]
                {
                    CurrencyObject,
                    AccountCurrencyObject
                }.AreAllNotNull();
            }
        }

        public CurrencyObject CurrencyObject
        {
            get { return currencyObject; }
            set { SetProperty(ref currencyObject, value, () => CurrencyObject); }
        }

        public CurrencyObject AccountCurrencyObject
        {
            get { return accountCurrencyObject; }
            set { SetProperty(ref accountCurrencyObject, value, () => AccountCurrencyObject); }
        }
    }
}
