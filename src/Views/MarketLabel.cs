using System.Windows;
using System.Windows.Controls;
using PortfolioManager.BusinessModel;

namespace Views
{
    /// <summary>
    /// Grid cell that shows a market by its name.
    /// </summary>
    public sealed class MarketLabel : TextBlock
    {
        public static readonly DependencyProperty MarketProperty =
            DependencyProperty.Register(nameof(Market), typeof(Market), typeof(MarketLabel), new PropertyMetadata(null, OnMarketChanged));

        public Market Market
        {
            get => (Market)GetValue(MarketProperty);
            set => SetValue(MarketProperty, value);
        }

        /// <summary>
        /// A row without a market shows an empty cell.
        /// </summary>
        private static void OnMarketChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Market market = (Market)e.NewValue;
            ((MarketLabel)d).Text = market == null ? string.Empty : market.Name;
        }
    }
}
