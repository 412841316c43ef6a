/*
 * A window that builds a StatusViewModel from itself and the given ImportedFormula sequence, then
 * exposes that view model as its DataContext and through GetViewModel. An IView refresh closes the
 * window.
 */
using System.Collections.Generic;
using System.Windows.Threading;

namespace Views
{
	[ViewName("StatusMessages")]
	public sealed partial class StatusMessagesWindow : LoggedDxWindow, IStatusBase, IView
	{
		private readonly StatusViewModel _stackMessagesPresenter;

		public StatusMessagesWindow (IEnumerable<ImportedFormula> extraMessagesPresenter)
		{
			InitializeComponent ();

			_stackMessagesPresenter = new StatusViewModel (this, extraMessagesPresenter);
			DataContext = GetViewModel ();
		}

		public StatusViewModel GetViewModel ()
		{
			return _stackMessagesPresenter;
		}

		Dispatcher IView.Dispatcher => Dispatcher;

		void IView.Refresh ()
		{
			Close ();
		}
	}
}
