using System.Windows.Threading;

namespace Views
{
    public abstract partial class IParameterWindow : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IView
    {
        protected IParameterWindow()
        {
            InitializeComponent();
        }

        Dispatcher IView.Dispatcher => this.Dispatcher;

        /// <summary>
        /// A refresh request through IView closes the window rather than reloading it.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}
