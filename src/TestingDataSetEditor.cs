/*
 * Base view model for editor dialogs that edit a testing data set alongside a model object. It
 * exposes session-backed lookup collections for binding and a pair of commands. Save validates the
 * data set and either shows the errors in a dialog, keeping the view open, or refreshes the
 * session and closes. Cancel just closes.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Validation.Validator.DatabaseModel.Formula;

public abstract class TestingDataSetEditor<TModel> : PortfolioViewModelBase<TModel> where TModel : IEditorBase
{
	private readonly ICommand saveCommand;

	private readonly ICommand cancelCommand;

	private readonly TestingDataSetObject testingDataSetObject;

	public abstract string Title { get; }

	public ICommand SaveCommand => saveCommand;

	public ICommand CancelCommand => cancelCommand;

	public TestingDataSetObject TestingDataSetObject => testingDataSetObject;

	/// <summary>
	/// Each lookup property queries the session's caches on every read rather than holding its own
	/// copy.
	/// </summary>
	public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().GetAllMarkets().DatabaseModelObjectCollection;

	public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects => Session.GetTickerCache().GetTickers().DatabaseModelObjectCollection;

	public ReadOnlyCustomBindingList<AccountObject> AccountObjects => Session.GetDividends().ActiveAccountObjects;

	public ReadOnlyCustomBindingList<TradeGroupObject> TradeGroupObjects => Session.GetTaxLots().ActiveTradeGroupObjects;

	public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

	public ReadOnlyCustomBindingList<WatchListObject> WatchListObjects => Session.GetCurrencies().GetWatchLists().DatabaseModelObjectCollection;

	protected TestingDataSetEditor(TModel modelObject, UserSession session, IDataSession viewCallback, TestingDataSetObject testingDataSetObject)
		: base(modelObject, session, viewCallback, false)
	{
		this.testingDataSetObject = testingDataSetObject;
		saveCommand = new RelayCommand(delegate
		{
			// A new validator is built on each save so that it checks the data set's current
			// state; the true flag is passed as it stands.
			TestingDataSetObjectValidator testingDataSetObjectValidator = new TestingDataSetObjectValidator(TestingDataSetObject, true);
			if (testingDataSetObjectValidator.Errors.HasErrors)
			{
				// When there are errors the view stays open, so the user can correct the data and
				// save again.
				EntityValidator.ShowValidationErrors(View.GetDialogService(), testingDataSetObjectValidator.Errors);
			}
			else
			{
				// The session is refreshed before closing and only after validation passes.
				Session.GetSession().Refresh();
				View.Close();
			}
		});
		cancelCommand = new RelayCommand(delegate
		{
			// Cancel closes the view with no validation and no session refresh.
			View.Close();
		});
	}
}
