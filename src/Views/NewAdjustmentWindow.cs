/*
 * Dialog for entering an adjustment. It creates an AdjustmentDialogViewModel, passing itself in as
 * the dispatcher host, and binds to that view model. The view model can close the window through
 * IDispatcherHost.
 */
using System.Windows.Threading;

namespace Views
{
    [ViewName("NewAdjustment")]
    public sealed partial class NewAdjustmentWindow : TradingDialogs, IWindowDialog, IReferenceDataListener, IDispatcherHost
    {
        private readonly AdjustmentDialogViewModel viewModel;

        public NewAdjustmentWindow(UserSession session)
        {
            this.InitializeComponent();
            // Created after InitializeComponent, and assigned to DataContext only once it exists,
            // so bindings never see a missing view model.
            this.viewModel = new AdjustmentDialogViewModel(this, session);
            this.DataContext = this.GetViewModel();
        }

        public AdjustmentDialogViewModel GetViewModel()
        {
            return this.viewModel;
        }

        global::System.Windows.Threading.Dispatcher IDispatcherHost.Dispatcher
        {
            get
            {
                return this.Dispatcher;
            }
        }

        void IDispatcherHost.CloseWindow()
        {
            this.Close();
        }
    }
}
