/*
 * An abstract base window that loads its markup on construction and meets IView, where a refresh
 * request closes the window.
 */
using System.Windows.Threading;

namespace Views
{
	public abstract partial class BaseWindow : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IView
	{
		protected BaseWindow ()
		{
			InitializeComponent ();
		}

		Dispatcher IView.Dispatcher => Dispatcher;

		void IView.Refresh ()
		{
			Close ();
		}
	}
}
