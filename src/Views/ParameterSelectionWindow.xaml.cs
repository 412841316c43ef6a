/*
 * Shows a parameter selection dialog whose constructor loads the XAML, creates a
 * ParameterEditorViewModel from this window, the session and the parameter collection, and binds
 * that view model as the data context. The IParameterObserver callbacks each open one specific
 * dialog through DialogLauncher, passing on the session and collection they were given. Through
 * IView, callers get this window's Dispatcher, and a Refresh request closes the window.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

namespace Views
{
    /// <summary>
    /// Interaction logic for ParameterSelectionWindow.xaml
    /// </summary>
    [ViewName("SelectParameter")]
    public sealed partial class ParameterSelectionWindow : TradingDialogs, IParameterObserver, IReferenceDataListener, IView
    {
        /// <summary>
        /// Readonly and assigned once in the constructor, so GetViewModel and the DataContext
        /// always refer to this same instance.
        /// </summary>
        private readonly ParameterEditorViewModel viewModel;

        /// <summary>
        ///         Initializes a new instance of the <see cref="ParameterSelectionWindow" /> class.
        /// </summary>
        /// <param name="session">      The user session.</param>
        /// <param name="parameters">   The parameters.</param>
        public ParameterSelectionWindow(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            // Runs first so the XAML-defined elements and their bindings exist before a data
            // context is assigned to them.
            this.InitializeComponent();

            // The view model receives this window before the constructor has returned.
            this.viewModel = new ParameterEditorViewModel(this, session, parameters);
            // Assigning the view model here lets the XAML bindings resolve against it. Going
            // through GetViewModel returns the field set on the line above.
            this.DataContext = this.GetViewModel();
        }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <returns>ParameterEditorViewModel.</returns>
        public ParameterEditorViewModel GetViewModel()
        {
            return this.viewModel;
        }

        /// <summary>
        /// Explicit implementation so the interface hands back this window's own Dispatcher,
        /// letting callers of IView marshal work onto the UI thread.
        /// </summary>
        Dispatcher IView.Dispatcher => this.Dispatcher;

        /// <summary>
        /// The dialog is built inside a lambda, so its construction is left to
        /// DialogLauncher.ShowDialogSafely rather than happening here. This window is passed as the
        /// second argument. Every handler below follows this pattern and differs only in which
        /// dialog type the lambda creates. For example, a refresh notification opens
        /// NewTickerParameterWindow.
        /// </summary>
        public void OnParametersRefreshed(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewTickerParameterWindow(session, parameters), this);
        }

        /// <summary>
        /// An update notification opens ParameterWindowM.
        /// </summary>
        public void OnParametersUpdated(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new ParameterWindowM(session, parameters), this);
        }

        public void OnTradeGroupUnionsRequested(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewTradeGroupUnionsWindow(session, parameters), this);
        }

        /// <summary>
        /// A move notification opens NewTradeGroupUnionParameterWindow, while a union request opens
        /// NewTradeGroupUnionsWindow.
        /// </summary>
        public void OnParametersMoved(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewTradeGroupUnionParameterWindow(session, parameters), this);
        }

        public void OnParametersCopied(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewTradeGroupsParameterWindow(session, parameters), this);
        }

        public void OnParametersCleared(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewTradeGroupParameterWindow(session, parameters), this);
        }

        public void OnParametersImported(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewWatchListParameterView(session, parameters), this);
        }

        public void OnParametersInserted(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewAccountParameterView(session, parameters), this);
        }

        public void OnParametersRemoved(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewBoolParameterWindow(session, parameters), this);
        }

        public void OnParameterWindowGRequested(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new ParameterWindowG(session, parameters), this);
        }

        public void OnParametersValidated(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewStringParameterWindow(session, parameters), this);
        }

        public void OnParametersLoaded(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new ParameterWindowF(session, parameters), this);
        }

        /// <summary>
        /// A save notification opens the generic ParameterDialog with the unchanged session and
        /// collection.
        /// </summary>
        public void OnParametersSaved(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new ParameterDialog(session, parameters), this);
        }

        public void OnParametersDeleted(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            DialogLauncher.ShowDialogSafely(() => new NewDoubleParameterWindow(session, parameters), this);
        }

        /// <summary>
        /// Reloads nothing: a refresh request through IView closes this window and ends the dialog.
        /// </summary>
        void IView.Refresh()
        {
            this.Close();
        }
    }
}
