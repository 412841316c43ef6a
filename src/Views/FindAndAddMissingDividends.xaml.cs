using System.Windows.Threading;
using PortfolioManager.Presenter.Income;

namespace Views
{
	[ViewName("FindAndAddMissingDividends")]
	public sealed partial class FindAndAddMissingDividendsWindow : TradingDialogs, IFindMissingDividendsView, IReferenceDataListener, IViewHost2
	{
		private readonly FindAndAddMissingDividendsPresenter _presenter;

		public FindAndAddMissingDividendsWindow (UserSession session)
		{
			InitializeComponent ();

			// The presenter is created after InitializeComponent and before DataContext, so
			// bindings find it ready.
			_presenter = new FindAndAddMissingDividendsPresenter (this, session);
			DataContext = GetPresenter ();
		}

		public FindAndAddMissingDividendsPresenter GetPresenter () => _presenter;

		Dispatcher IViewHost2.Dispatcher => Dispatcher;

		void IViewHost2.Refresh ()
		{
			// A refresh request closes the dialog.
			Close ();
		}
	}
}
