/*
 * Hosts the account-editing dialog: it builds its presenter from itself, the session and the
 * account set, then binds that presenter as DataContext.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

namespace Views {

    [ViewName("EditAccount")]
    public sealed partial class EditAccountWindow : TradingDialogs, IAccountView, IAccountCommands, IReferenceDataListener, IView {

        private readonly EditAccountPresenter presenter;

        public EditAccountWindow(UserSession application, IPersistentObjectSet<AccountObject> masterDataList) {
            InitializeComponent();
            presenter = new EditAccountPresenter(this, application, masterDataList);
            // The field is assigned first, because GetPresenter only returns it.
            DataContext = GetPresenter();
        }

        public EditAccountPresenter GetPresenter() => presenter;

        Dispatcher IView.Dispatcher => Dispatcher;

        /// <summary>
        /// A refresh request closes the window instead of redrawing it.
        /// </summary>
        void IView.Refresh() {
            Close();
        }
    }
}
