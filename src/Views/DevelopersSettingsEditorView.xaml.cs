/*
 * Abstract dialog base that answers custom grid column notifications by opening a window for the
 * added or changed columns, and serves as an IView whose refresh closes it.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Represents a view that opens windows for adding and editing custom grid columns.
    /// </summary>
    public abstract partial class DevelopersSettingsEditorView : TradingDialogs, ICustomGridColumnObserver, IReferenceDataListener, IView
    {
        protected DevelopersSettingsEditorView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Hands DialogLauncher a factory and this view, leaving construction of the add window to
        /// the launcher.
        /// </summary>
        public void OnCustomColumnsAdded(UserSession session, IObjectCollection<CustomGridColumnObject> columns)
        {
            DialogLauncher.ShowDialogSafely(() => new CustomGridColumnWindow(session, columns), this);
        }

        /// <summary>
        /// Same pattern for edits, passing the session and column mapping through unchanged.
        /// </summary>
        public void OnCustomColumnsChanged(UserSession session, IReadOnlyModelCollection<CustomGridColumnObject, CustomGridColumnObject> mapping)
        {
            DialogLauncher.ShowDialogSafely(() => new CustomGridColumnEditWindow(session, mapping), this);
        }

        Dispatcher IView.Dispatcher
        {
            get { return this.Dispatcher; }
        }

        void IView.Refresh()
        {
            this.Close();
        }
    }
}
