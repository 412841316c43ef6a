using System.Windows.Threading;

namespace Views
{
    /// <summary>
    /// Represents a centralized window that hosts views.
    /// </summary>
    public abstract partial class CentralApplicationWindow : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IViewHost2
    {
        protected CentralApplicationWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Exposes this window's own dispatcher so hosted views can marshal work onto the thread
        /// that owns this window.
        /// </summary>
        Dispatcher IViewHost2.Dispatcher
        {
            get { return this.Dispatcher; }
        }

        void IViewHost2.Refresh()
        {
            this.Close();
        }
    }
}
