/*
 * Code-behind for a view whose TradeBase is held in a WPF dependency property so XAML can bind it.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

namespace Views
{
    public sealed partial class TradeBaseView : ObservableViewBase, ITradeSource, System.ComponentModel.INotifyPropertyChanged
    {
        public TradeBaseView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so its default is null and no change callback runs; the CLR
        /// property only wraps GetValue and SetValue.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TradeBaseProperty =
            System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467540834), typeof(TradeBase), typeof(TradeBaseView));

        public TradeBase TradeBase
        {
            get
            {
                TradeBase tradeBase = (TradeBase)GetValue(TradeBaseProperty);
                return tradeBase;
            }

            set
            {
                SetValue(TradeBaseProperty, value);
            }
        }
    }
}
