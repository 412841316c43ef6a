using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Dialog for editing an Australian dividend: the Australian dividend wizard over the selected
    /// dividend is its data context. The Australian dividends window opens it for the selected
    /// dividend.
    /// </summary>
    [ViewName("EditAustralianDividend")]
    public sealed class DividendObjectWindow : WizardWindowBase, AustralianDividendView, IRecordCounter, IReferenceDataListener, IView
    {
        private readonly global::AustralianDividendWindow viewModel;

        public DividendObjectWindow(UserSession session, IPersistentObjectSet<AustralianDividendObject> dividends)
        {
            viewModel = new global::AustralianDividendWindow(this, session, dividends);
            DataContext = GetViewModel();
        }

        public global::AustralianDividendWindow GetViewModel()
        {
            return viewModel;
        }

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
