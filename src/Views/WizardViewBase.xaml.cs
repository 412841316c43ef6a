/*
 * Abstract dialog base for wizards: it reports the selected index of its wiz element as the
 * ordinal and, through IView, exposes its own Dispatcher and answers a Refresh request by closing.
 */
using System.Windows.Threading;

namespace Views
{
    public abstract partial class WizardViewBase : TradingDialogs, IOrdinalProvider, IReferenceDataListener, IView
    {
        protected WizardViewBase()
        {
            this.InitializeComponent();
        }

        public int GetOrdinal()
        {
            return this.wiz.SelectedIndex;
        }

        Dispatcher IView.Dispatcher
        {
            get
            {
                return this.Dispatcher;
            }
        }

        void IView.Refresh()
        {
            this.Close();
        }
    }
}
