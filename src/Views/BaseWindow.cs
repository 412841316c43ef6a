using System.Windows.Threading;

namespace Views
{
	public abstract partial class BaseWindow : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IViewHost2
	{
		protected BaseWindow ()
		{
			InitializeComponent ();
		}

		Dispatcher IViewHost2.Dispatcher => Dispatcher;

		void IViewHost2.Refresh ()
		{
			// For windows built on this base, a refresh request closes the window.
			Close ();
		}
	}
}
