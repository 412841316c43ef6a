using System.Windows.Threading;

namespace Views
{
    public abstract partial class IParameterWindow : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IViewHost2
    {
        protected IParameterWindow()
        {
            InitializeComponent();
        }

        Dispatcher IViewHost2.Dispatcher => this.Dispatcher;

        /// <summary>
        /// A refresh request through IViewHost2 closes the window rather than reloading it.
        /// </summary>
        void IViewHost2.Refresh()
        {
            Close();
        }
    }
}
