/*
 * Dialog that edits a market trading hours period taken from the supplied collection and checks it
 * when OK is pressed. The period object is fetched once in the constructor, exposed through a
 * read-only property for the XAML bindings, and validated as it stands on OK. With no errors the
 * session is refreshed and the window closes; otherwise the errors are shown and the window stays
 * open. Cancel closes without validating or refreshing.
 */
using System;
using System.Windows;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

#nullable enable

namespace Views {

	[ViewName("NewMarketTradingHoursPeriod")]
	public sealed partial class NewMarketTradingHoursPeriod : ManagerWindowBase {

		private readonly IObjectCollection<MarketTradingHoursPeriodObject> _databaseModelObjectList;
		private readonly MarketTradingHoursPeriodObject _marketTradingHoursPeriodObject;

		public NewMarketTradingHoursPeriod(UserSession session, IObjectCollection<MarketTradingHoursPeriodObject> databaseModelObjectList) 
			: base(session, databaseModelObjectList.GetSession()) {

			_databaseModelObjectList = databaseModelObjectList;
			// Assigned before InitializeComponent so the property already holds the object when
			// the XAML is loaded.
			_marketTradingHoursPeriodObject = databaseModelObjectList.GetByKeys<MarketTradingHoursPeriodObject>(Array.Empty<object>());

			InitializeComponent();
		}

		private void OkButton_Click(object sender, RoutedEventArgs e) {

			var validator = new MarketTradingHoursPeriodObjectValidator(MarketTradingHoursPeriodObject);

			if (!validator.Errors.HasErrors) {

				// Runs only after validation passes, so invalid input never triggers a refresh.
				Session.GetSession().Refresh();
				Close();
				return;
			}

			ValidationDialogs.ShowErrors(this, validator.Errors);
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e) {
			Close();
		}

		public MarketTradingHoursPeriodObject MarketTradingHoursPeriodObject => _marketTradingHoursPeriodObject;
	}
}
