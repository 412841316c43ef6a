using System.Windows.Threading;

namespace Views
{
    public abstract partial class ITradeExpenseWindowContract : TradingDialogs, IBusyHost, IReferenceDataListener, IView
    {
        protected ITradeExpenseWindowContract()
        {
            InitializeComponent();
        }

        Dispatcher IView.Dispatcher => this.Dispatcher;

        /// <summary>
        /// A refresh request through IView closes the dialog instead of reloading it.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}
