/*
 * Dialog whose presenter is created with this window as its view and is also set as the
 * DataContext, so the XAML binds to the presenter. When the presenter calls IView.Refresh, the
 * window closes.
 */
using System.Windows.Threading;
using PortfolioManager.Presenter;

namespace Views
{
    public sealed partial class SelectAccountObjectWindow : TradingDialogs, ISelectAccountObjectView, IReferenceDataListener, IView
    {
        private readonly SelectAccountObjectPresenter presenter;

        public SelectAccountObjectWindow(UserSession session, IDataSession dataSession)
        {
            InitializeComponent();
            // The presenter exists before DataContext is assigned, so bindings resolve against it
            // from the start.
            presenter = new SelectAccountObjectPresenter(this, session, dataSession);
            DataContext = GetPresenter();
        }

        public SelectAccountObjectPresenter GetPresenter()
        {
            return presenter;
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
