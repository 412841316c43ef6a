/*
 * Chooses the data template for a ticker item from its ticker type, picking one of three templates
 * set from outside, such as from XAML. Subclasses say how to read the type from an item and
 * whether an item qualifies at all. Items that are null or don't qualify go to the base selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace Views
{
    public abstract class TickerTemplateSelector : DataTemplateSelector
    {
        #region "protected"

        /// <summary>
        /// Called only after the item has passed the null check and IsSelectableTicker.
        /// </summary>
        protected abstract PortfolioManager.Core.TickerType GetTickerType(object item);
        protected abstract bool IsSelectableTicker(object item);
        #endregion

        /// <summary>
        /// Each template stays null until it is set, so an unset template makes SelectTemplate
        /// return null for that ticker type.
        /// </summary>
        private DataTemplate _currencyPairTemplate;
        private DataTemplate _futuresTemplate;
        private DataTemplate _stockTemplate;
        public DataTemplate CurrencyPairTemplate
        {
            get
            {
                return _currencyPairTemplate;
            }
            set
            {
                _currencyPairTemplate = value;
            }
        }

        public DataTemplate FuturesTemplate
        {
            get
            {
                return _futuresTemplate;
            }
            set
            {
                _futuresTemplate = value;
            }
        }

        public DataTemplate StockTemplate
        {
            get
            {
                return _stockTemplate;
            }
            set
            {
                _stockTemplate = value;
            }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The null test runs first, so IsSelectableTicker never receives null.
            if (item != null && IsSelectableTicker(item))
            {
                PortfolioManager.Core.TickerType tickerType = GetTickerType(item);
                switch (tickerType)
                {
                    case PortfolioManager.Core.TickerType.CurrencyPair:
                        return CurrencyPairTemplate;
                    case PortfolioManager.Core.TickerType.Futures:
                        return FuturesTemplate;
                    case PortfolioManager.Core.TickerType.Stock:
                        return StockTemplate;
                    default:
                        // Any other TickerType value throws instead of returning a null template.
                        throw new InvalidEnumException(tickerType, "CandleType:FactorialImportTradeBaseDetailDataTemplateSelector");
                }
            }
            else
            {
                return base.SelectTemplate(item, container);
            }
        }
    }
}
