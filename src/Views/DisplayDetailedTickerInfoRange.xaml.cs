/*
 * Abstract base for the ticker range dialogs; its protected constructor loads the markup, and it
 * implements IView explicitly, handing out the window's own dispatcher and closing the window when
 * asked to refresh.
 */
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Charts;
using log4net;
using PortfolioManager.BusinessModel;

namespace Views
{
    /// <summary>
    /// Interaction logic for DisplayDetailedTickerInfoRange.xaml
    /// </summary>
    public abstract partial class DisplayDetailedTickerInfoRange
        : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IView
    {
        protected DisplayDetailedTickerInfoRange()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Explicit implementation hides this from the public surface, so it is reachable only
        /// through an IView reference.
        /// </summary>
        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        void IView.Refresh()
        {
            Close();
        }
    }
}
