using System.Windows.Threading;

namespace Views
{
	public abstract partial class BaseWindow : TradingDialogs, IViewHost3, IReferenceDataListener, IViewHost2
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
