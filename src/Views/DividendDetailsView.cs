using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Dialog for editing a dividend: the dividend wizard over the selected dividend is its data
    /// context. The dividends window opens it for the selected dividend.
    /// </summary>
    [ViewName("EditDividend")]
    public sealed class DividendDetailsView : WizardViewBase, ViewHost, IOrdinalProvider, IReferenceDataListener, IView
    {
        private readonly EditDividendViewModel viewModel;

        public DividendDetailsView(UserSession session, IPersistentObjectSet<DividendObject> dividends)
        {
            viewModel = new EditDividendViewModel(this, session, dividends);
            DataContext = GetViewModel();
        }

        public EditDividendViewModel GetViewModel()
        {
            return viewModel;
        }

        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        /// <summary>
        /// Refresh through IView closes this window, as it does the new-dividend window.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}
