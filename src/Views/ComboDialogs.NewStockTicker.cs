/*
 * Dialog for entering a new stock ticker, prefilled with the caller's symbol and bound to market
 * and currency lists read from the session. On OK the ticker is validated; only when there are no
 * errors is the session refreshed, CancelClicked cleared and the window closed. Otherwise the
 * errors are shown and the dialog stays open. Callers read CancelClicked after the window closes
 * to tell a confirmed entry from a dismissal.
 */
using System;
using System.Windows;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

#nullable enable

namespace Views {

	[ViewName("NewStockTicker")]
	public sealed partial class StockTickerWindow : ManagerWindowBase {

		private readonly IObjectCollection<TickerBaseObject> _databaseModelObjectList;
		private readonly StockTickerObject _stockTickerObject;
		private readonly ModelChangeLogger<TickerBaseObject> _changeLogger;

		public StockTickerWindow(UserSession session, IObjectCollection<TickerBaseObject> databaseModelObjectList, string symbol) 
			: base(session, databaseModelObjectList.GetSession()) {

			_databaseModelObjectList = databaseModelObjectList;
			_stockTickerObject = databaseModelObjectList.GetByKeys<StockTickerObject>(Array.Empty<object>());
			// The null-forgiving operator only silences the compiler warning; nothing checks the
			// symbol at run time.
			_stockTickerObject.Symbol = symbol!;
			_changeLogger = TickerCache.CreateUserTickerCriteria<TickerBaseObject>(Session.UserObject, databaseModelObjectList);

			InitializeComponent();
		}

		private void OkButton_Click(object sender, RoutedEventArgs e) {

			var validator = new StockTickerObjectValidator(StockTickerObject, true);

			if (!validator.Errors.HasErrors) {

				Session.GetSession().Refresh();
				// Cleared only on this path, so a close through Cancel or the title bar still
				// reports cancellation.
				CancelClicked = false;
				Close();
				return;
			}

			ValidationDialogs.ShowErrors(this, validator.Errors);
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e) {
			Close();
		}

		public StockTickerObject StockTickerObject => _stockTickerObject;

		/// <summary>
		/// Read from the session on every access rather than cached in the window.
		/// </summary>
		public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().OrdinaryMarketObjects;
		public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects => Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;

		/// <summary>
		/// Starts as true, so every close other than a successful OK counts as cancelled.
		/// </summary>
		public bool CancelClicked {get; private set;} = true;
	}
}
