using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.DataFeed.Common;
using PortfolioManager.Util.PropertyChangedLinker;
using System;

public static class DataFeedPresenterLinker
{
	/// <summary>
	/// Copies the selected market into the feed settings whenever either the settings or the
	/// selection changes.
	/// </summary>
	public static void LinkDataFeedProperties(this PropertyChangedLinks links, IDataFeedPresenter presenter)
	{
		Action action = delegate
		{
			// Runs only once both are set, so whichever arrives second triggers the copy.
			if (presenter.SelectedMarketObject != null && presenter.DataFeedSettings != null)
			{
				presenter.DataFeedSettings.CommonSettings.MarketInfo = new PortfolioManager.Core.MarketInfo(presenter.SelectedMarketObject);
			}
		};
		links.SubscribeLazy<IDataFeedPresenter, IDataFeedSettings>(presenter, p => p.DataFeedSettings, action);
		links.SubscribeLazy<IDataFeedPresenter, MarketObject>(presenter, p => p.SelectedMarketObject, action);
	}
}
