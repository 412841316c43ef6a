using System.Windows.Threading;

namespace Views
{
    public abstract partial class ITradeExpenseWindowContract : TradingDialogs, IBusyHost, IReferenceDataListener, IViewHost2
    {
        protected ITradeExpenseWindowContract()
        {
            InitializeComponent();
        }

        Dispatcher IViewHost2.Dispatcher => this.Dispatcher;

        /// <summary>
        /// A refresh request through IViewHost2 closes the dialog instead of reloading it.
        /// </summary>
        void IViewHost2.Refresh()
        {
            Close();
        }
    }
}
