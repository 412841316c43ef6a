using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Tests.Persistence;
using Xunit;

namespace PortfolioManager.Tests.Trades
{
    /// <summary>
    /// A trade filter as the filter dialogs build it: every criterion must hold, so a kind that can
    /// hold only one value (trade status, position, ...) keeps the last one given, while stop-loss
    /// criteria add up.
    /// </summary>
    public class PortfolioFilterTests
    {
        [Fact]
        public void ALaterPositionOrStatusReplacesTheEarlierOneWhileStopLossCriteriaAddUp()
        {
            var filter = new PortfolioFilter(
                TradeFilterCriteria.ForPosition(PositionType.Long),
                TradeFilterCriteria.ForTradeStatus(TradeFilterModeType.Closed),
                TradeFilterCriteria.ForStopLoss(true));

            filter.AddItem(TradeFilterCriteria.ForPosition(PositionType.Short));
            filter.AddItem(TradeFilterCriteria.ForTradeStatus(TradeFilterModeType.CurrentlyOpen));
            filter.AddItem(TradeFilterCriteria.ForStopLoss(false));

            var groups = filter.GetGroupedItems();
            Assert.Equal(PositionType.Short, Assert.Single(groups[TradeFilterCriteria.FilterKind.Position]).PositionType);
            Assert.Single(groups[TradeFilterCriteria.FilterKind.TradeStatus]);
            Assert.Equal(TradeFilterModeType.CurrentlyOpen, filter.GetFilterMode());
            Assert.Equal(2, groups[TradeFilterCriteria.FilterKind.StopLoss].Count);
        }

        [Fact]
        public void TheFirstTradeCheckedAgainstAWatchListIsHiddenWhenItsSymbolIsNotOnTheList()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var market = new MarketObject(unitOfWork);
            var watchList = new WatchListObject(unitOfWork);
            watchList.SymbolObjects.Add(new SymbolObject(unitOfWork) { TickerSymbol = "ABC", MarketObject = market });
            var trade = new OpenShareTradeObject(unitOfWork)
            {
                TickerBaseObject = new StockTickerObject(unitOfWork) { Symbol = "XYZ", MarketObject = market }
            };
            unitOfWork.CommitChanges();

            var tradeFilter = new TradeFilter(unitOfWork,
                new PortfolioFilter(TradeFilterCriteria.ForWatchList(watchList.TypeSafeWatchListObjectID)));

            Assert.True(tradeFilter.MatchesOpenTrade(trade));
        }
    }
}
