/*
 * A dialog that builds its presenter from itself and the user session and binds to it. It mirrors
 * the grid's selection into the presenter's SelectedHistoricalDividends collection, and an IView
 * refresh closes the dialog.
 */
using System.Windows.Threading;
using PortfolioManager.Presenter.Income;

namespace Views
{
	[ViewName("FindAndAddMissingDividends")]
	public sealed partial class FindAndAddMissingDividendsWindow : TradingDialogs, IFindMissingDividendsView, IReferenceDataListener, IView
	{
		private readonly FindAndAddMissingDividendsPresenter _presenter;

		public FindAndAddMissingDividendsWindow (UserSession session)
		{
			InitializeComponent ();

			_presenter = new FindAndAddMissingDividendsPresenter (this, session);
			// The data context is the same presenter instance that the selection handler updates,
			// so the bindings and the selection share one state.
			DataContext = GetPresenter ();
		}

		public FindAndAddMissingDividendsPresenter GetPresenter () => _presenter;

		private void OnSelectionChanged (object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// The presenter adds the dividends of its own list of the rows selected here.
			foreach (PortfolioManager.BusinessModel.HistoricalDividend d in e.RemovedItems) _presenter.SelectedHistoricalDividends.Remove (d);
			// Removals run before additions, so an item reported in both lists ends up selected.
			foreach (PortfolioManager.BusinessModel.HistoricalDividend d in e.AddedItems) _presenter.SelectedHistoricalDividends.Add (d);
		}

		Dispatcher IView.Dispatcher => Dispatcher;

		void IView.Refresh ()
		{
			Close ();
		}
	}
}
