/*
 * Window that keeps the ticker given to its constructor and exposes it read-only; the field is
 * assigned before InitializeComponent runs, so it is already set when the markup loads.
 */
using PortfolioManager.BusinessModel;
using System.Windows;

namespace Views
{
    /// <summary>
    /// Interaction logic for DisplayDetailedTickerInfo.xaml
    /// </summary>
    [ViewName("DisplayDetailedTickerInfo")]
    sealed public partial class TickerWindow : ObservableWindowBase
    {
        private readonly TickerBase tickerBase;

        public TickerWindow(TickerBase ticker)
        {
            tickerBase = ticker;
            InitializeComponent();
        }

        public TickerBase TickerBase
        {
            get
            {
                return tickerBase;
            }
        }
    }
}
