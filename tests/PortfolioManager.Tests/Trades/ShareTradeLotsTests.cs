using System;
using System.Linq;
using DevExpress.Xpo;
using FluentValidation;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Tests.Persistence;
using PortfolioManager.Validation.Validator.DatabaseModel;
using Xunit;

namespace PortfolioManager.Tests.Trades
{
    /// <summary>
    /// A share position bought in two lots and sold in part, as the trade windows leave it in their
    /// unit of work before saving: the open trade queries the close window reads and the save rules
    /// the open trade validators run.
    /// </summary>
    public class ShareTradeLotsTests
    {
        private static OpenShareTradeObject Buy(UnitOfWork unitOfWork, UserObject user, StockTickerObject ticker, DateTime date, decimal quantity, decimal price)
        {
            var trade = new OpenShareTradeObject(unitOfWork)
            {
                UserObject = user,
                TickerBaseObject = ticker,
                PositionType = PositionType.Long,
                TransactionDateTime = date,
                AccountObject = new AccountObject(unitOfWork),
                BrokerageFormulaObject = new BrokerageFormulaObject(unitOfWork)
            };
            trade.OpenTradeQuantityObjects.Add(new OpenTradeQuantityObject(unitOfWork) { Order = 0, Quantity = quantity, Price = price });
            return trade;
        }

        private static void Sell(UnitOfWork unitOfWork, UserObject user, StockTickerObject ticker, DateTime date, OpenShareTradeObject lot, decimal quantity)
        {
            var close = new CloseShareTradeObject(unitOfWork) { UserObject = user, TickerBaseObject = ticker, TransactionDateTime = date, Price = 15m };
            close.CloseTradeQuantityObjects.Add(new CloseTradeQuantityObject(unitOfWork) { OpenTradeQuantityObject = lot.OpenTradeQuantityObjects[0], Quantity = quantity });
        }

        [Fact]
        public void TwoLotsSoldInPartLeaveTheRestOpenFromTheDayAfterTheSale()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var user = new UserObject(unitOfWork);
            var ticker = new StockTickerObject(unitOfWork) { Symbol = "BHP" };
            OpenShareTradeObject first = Buy(unitOfWork, user, ticker, new DateTime(2024, 1, 10), 100, 10m);
            Buy(unitOfWork, user, ticker, new DateTime(2024, 2, 12), 50, 12m);
            Sell(unitOfWork, user, ticker, new DateTime(2024, 3, 11), first, 60);

            Assert.Equal(40m, first.OpenTradeQuantityObjects[0].QuantityUnsold);
            // Only trades and sales dated before the day count.
            Assert.Equal(100m, OpenTradeQueries.CalculateRemainingQuantity(true, user, ticker, new DateTime(2024, 2, 12)));
            Assert.Equal(150m, OpenTradeQueries.CalculateRemainingQuantity(true, user, ticker, new DateTime(2024, 3, 11)));
            Assert.Equal(90m, OpenTradeQueries.CalculateRemainingQuantity(true, user, ticker, new DateTime(2024, 3, 12)));
            Assert.Equal(2, OpenTradeQueries.GetOpenTrades(unitOfWork, true, user, InstrumentType.Share, PositionType.Long, ticker).Count());
        }

        [Fact]
        public void AFullySoldLotIsNoLongerOfferedForClosing()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var user = new UserObject(unitOfWork);
            var ticker = new StockTickerObject(unitOfWork) { Symbol = "BHP" };
            OpenShareTradeObject first = Buy(unitOfWork, user, ticker, new DateTime(2024, 1, 10), 100, 10m);
            OpenShareTradeObject second = Buy(unitOfWork, user, ticker, new DateTime(2024, 2, 12), 50, 12m);
            Sell(unitOfWork, user, ticker, new DateTime(2024, 3, 11), first, 100);

            Assert.Equal(new[] { second }, OpenTradeQueries.GetOpenTrades(unitOfWork, true, user, InstrumentType.Share, PositionType.Long, ticker).ToArray());
            Assert.Empty(OpenTradeQueries.GetOpenTrades(unitOfWork, true, user, InstrumentType.Share, PositionType.Short, ticker));
        }

        [Fact]
        public void SaveRulesRefuseATradeWithoutAccountAndALotBelowWhatWasSold()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var user = new UserObject(unitOfWork);
            var ticker = new StockTickerObject(unitOfWork) { Symbol = "BHP" };
            OpenShareTradeObject trade = Buy(unitOfWork, user, ticker, new DateTime(2024, 1, 10), 100, 10m);

            Assert.True(new OpenShareTradeObjectRules().Validate(trade, o => o.IncludeRuleSets(TransactionAction.Save)).IsValid);
            trade.AccountObject = null;
            Assert.Contains(new OpenShareTradeObjectRules().Validate(trade, o => o.IncludeRuleSets(TransactionAction.Save)).Errors,
                e => e.PropertyName == nameof(OpenShareTradeObject.AccountObject));

            // 60 of the lot were sold: it may be edited down to 60 but not below.
            OpenTradeQuantityObject lot = trade.OpenTradeQuantityObjects[0];
            lot.MinQuantityAllowed = 60;
            lot.Quantity = 60;
            Assert.True(new OpenTradeQuantityValidator().Validate(lot, o => o.IncludeRuleSets(TransactionAction.Save)).IsValid);
            lot.Quantity = 50;
            Assert.Contains(new OpenTradeQuantityValidator().Validate(lot, o => o.IncludeRuleSets(TransactionAction.Save)).Errors,
                e => e.PropertyName == nameof(OpenTradeQuantityObject.Quantity));
        }
    }
}
