/*
 * Static helpers that wire an open-forex-trade window. They set its default market and rebuild its
 * currency-pair ticker list when a market is chosen. They let the user compose a new ticker from
 * typed text and push lot-size changes into the window's output formulas.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util.PropertyChangedLinker;
using Views;

public sealed class ForexTradeBindings
{
	public static void ApplyDefaultMarket(IOpenForexTradeWindow window)
	{
		// Copies the market from the session user's settings onto the window.
		window.SelectedMarketObject = window.This.Session.UserObject.DefaultFxMarketObject;
	}

	public static void BindSelectedMarket(PropertyChangedLinks links, IOpenForexTradeWindow window)
	{
		// The rebuild is guarded by a non-null check on the selected market, so a cleared market
		// does not create a ticker collection.
		links.SubscribeLazy(window, w => w.SelectedMarketObject, () => window.SelectedMarketObject != null, () =>
		  {
			  window.CurrencyPairTickerAsTickerController =
				  new TickerCollection<CurrencyPairTickerObject, TickerBaseObject>(window.This.Session.GetSession(), false, window.SelectedMarketObject, TickerCache.CreateCurrencyPairTicker);
		  });
	}

	public static void ConfirmAndCreateTrade(IOpenForexTradeWindow window, ProcessNewValueEventArgs e)
	{
		// Nothing happens unless the user answers Yes, and then e.Handled is left as it was.
		if (DXMessageBox.Show(window.This,
				"You are gonna compose a new Currency Pair Ticker (firstly after creating the trade).\r\nAre you sure you want to continue?",
				"Composing a new Currency Pair Ticker confirmation",
				MessageBoxButton.YesNo,
				MessageBoxImage.Question) == MessageBoxResult.Yes)
		{
			// The new ticker is edited in a nested session so the dialog's changes stay apart from
			// the parent session until they are read back.
			var nestedSession = window.This.Session.GetSession().GetSettings();
			var userData = new UserDataHolder(window.This.PortfolioManagerState.GetUserId(), nestedSession, false);

			NewCurrencyPairTickerWindow dialog;
			DialogLauncher.TryShowDialog<NewCurrencyPairTickerWindow>(() =>
			{
				var newDialog = new NewCurrencyPairTickerWindow(window.This.PortfolioManagerState, userData.GetTickerCache().GetTickers(), e.DisplayText);
				if (window.SelectedMarketObject != null)
				{
					// The selected market belongs to the parent session, so it is fetched as a
					// nested object before it is assigned to the dialog's ticker.
					var marketObject = nestedSession.CreateNestedUnitOfWork().GetNestedObject<MarketObject>(window.SelectedMarketObject);
					newDialog.CurrencyPairTickerObject.MarketObject = marketObject;
				}
				return newDialog;
			}, out dialog, window.This);

			if (dialog != null && !dialog.CancelClicked)
			{
				// The ticker created in the dialog is fetched as a parent-session object before it
				// is added to the list and set on the trade.
				var newCurrencyPairTicker = nestedSession.CreateNestedUnitOfWork().GetParentObject<CurrencyPairTickerObject>(dialog.CurrencyPairTickerObject);
				window.CurrencyPairTickerAsTickerController.GetTickers().Add(newCurrencyPairTicker);
				window.OpenTradeBaseObject.TickerBaseObject = newCurrencyPairTicker;
			}
			// This is set after a Yes even when the dialog was cancelled.
			e.Handled = true;
		}
	}

	public static void BindLotSize(PropertyChangedLinks links, IOpenForexTradeWindow window)
	{
		links.SubscribeLazy(window.OpenForexTradeObject, t => t.LotSize, () => window.OutputFieldFormulas != null, () =>
		{
			// The formula parameter name must match the one that the output-field formulas read.
			window.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas("dblLotSize", window.OpenForexTradeObject.LotSize);
		});
	}
}
