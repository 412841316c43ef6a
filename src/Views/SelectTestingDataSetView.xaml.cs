/*
 * Dialog for choosing a testing data set that builds its presenter from itself and the session,
 * then binds that presenter as DataContext for the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PortfolioManager.Presenter.Formula.Testing;
using System.Windows.Controls.Primitives;

namespace Views {
    /// <summary>
    /// Interaction logic for SelectTestingDataSetView.xaml
    /// </summary>
    [ViewName("SelectTestingDataSet")]
    public sealed partial class SelectTestingDataSetWindow : TradingDialogs, IDataWindow, IReferenceDataListener, IView {
        private readonly SelectTestingDataSetPresenter presenter;

        public SelectTestingDataSetWindow(UserSession application) {
            InitializeComponent();
            presenter = new SelectTestingDataSetPresenter(this, application);
            // The presenter is assigned before this line, since GetPresenter only returns the
            // field.
            DataContext = GetPresenter();
        }

        public SelectTestingDataSetPresenter GetPresenter() => presenter;

        Dispatcher IView.Dispatcher => Dispatcher;

        /// <summary>
        /// A refresh request closes the dialog instead of reloading it.
        /// </summary>
        void IView.Refresh() {
            Close();
        }
    }
}
