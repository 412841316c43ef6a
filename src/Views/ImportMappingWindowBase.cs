/*
 * Shared base for import mapping dialogs. It reacts to CSV column events by opening add or edit
 * column windows owned by this dialog. Through IDispatcherHost it exposes its dispatcher and a
 * close operation, so other code can reach the UI thread and close the dialog without holding the
 * concrete window type.
 */
using PortfolioManager.DatabaseModel.ImportTransaction;
using System;
using System.Windows.Threading;

namespace Views
{
    public abstract partial class ImportMappingWindowBase : TradingDialogs, IImportColumnObserver, IReferenceDataListener, IDispatcherHost
    {
        protected ImportMappingWindowBase()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The window is built by the factory passed to DialogLauncher rather than here, with this
        /// dialog as owner.
        /// </summary>
        public void OnCsvColumnsAdded(UserSession session, IObjectCollection<CsvDataColumnObject> columns)
        {
            DialogLauncher.ShowDialogSafely(new Func<global::System.Windows.Window>(() => new NewCsvDataColumnWindow(session, columns)), this);
        }

        /// <summary>
        /// Same launch path as the add case, but it edits the columns exposed by the selector.
        /// </summary>
        public void OnCsvColumnsChanged(UserSession session, IReadOnlyModelCollection<CsvDataColumnObject, CsvDataColumnObject> selector)
        {
            DialogLauncher.ShowDialogSafely(new Func<global::System.Windows.Window>(() => new EditCsvDataColumnWindow(session, selector)), this);
        }

        /// <summary>
        /// Explicit implementation that returns the window's own WPF Dispatcher.
        /// </summary>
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
