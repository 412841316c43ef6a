/*
 * Holds one bindable flag that enables the trade's conversion-rate input. Its field starts false,
 * and each assignment goes through SetProperty.
 */
using PortfolioManager.Util.Binding;
using System.Linq.Expressions;

namespace PortfolioManager.UI.Window.Trade.Entry.Common.CurrencyConversion
{
    public class TradeUserInterfaceState : SimpleBindableObject
    {
        private bool isCurrencyConversionRateEnabled;
        public bool IsCurrencyConversionRateEnabled
        {
            get { return isCurrencyConversionRateEnabled; }
            set { SetProperty(ref isCurrencyConversionRateEnabled, value, () => IsCurrencyConversionRateEnabled); }
        }
    }
}
