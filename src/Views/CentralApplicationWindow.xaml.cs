/*
 * Abstract host window that acts as an IView, closing itself whenever an IView refresh is
 * requested.
 */
using System.Windows.Threading;

namespace Views
{
    /// <summary>
    /// Represents a centralized window that hosts views.
    /// </summary>
    public abstract partial class CentralApplicationWindow : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IView
    {
        protected CentralApplicationWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gives IView callers the window's own dispatcher for marshalling work onto its UI thread.
        /// </summary>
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
