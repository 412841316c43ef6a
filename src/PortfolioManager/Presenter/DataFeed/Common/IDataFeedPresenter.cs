/*
 * Presenter for a data feed that exposes its settings and the selected market, with
 * property-change notification.
 */
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DatabaseModel;
using System.ComponentModel;

namespace PortfolioManager.Presenter.DataFeed.Common
{
    public interface IDataFeedPresenter : INotifyPropertyChanged
    {
        IDataFeedSettings DataFeedSettings { get; }
        MarketObject SelectedMarketObject { get; }
    }
}
