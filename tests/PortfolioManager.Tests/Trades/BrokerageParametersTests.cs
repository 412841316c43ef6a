using System;
using System.Collections.Generic;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Tests.Persistence;
using PortfolioManager.UserInterface.Inputs;
using Xunit;

namespace PortfolioManager.Tests.Trades
{
    /// <summary>
    /// What the trade windows hand the brokerage and instrument formulas (TradeDictionaryWriter, as
    /// TradeWindowBindings calls it), and a brokerage rule computing the expense from those values.
    /// </summary>
    public class BrokerageParametersTests
    {
        private static OpenShareTradeObject ShareTrade(DevExpress.Xpo.UnitOfWork unitOfWork, decimal quantity, decimal price)
        {
            var trade = new OpenShareTradeObject(unitOfWork)
            {
                TickerBaseObject = new StockTickerObject(unitOfWork) { Symbol = "BHP", MarketObject = new MarketObject(unitOfWork) },
                AccountObject = new AccountObject(unitOfWork),
                CurrencyConversionRateObject = new CurrencyConversionRateObject(unitOfWork),
                TransactionDateTime = new DateTime(2024, 1, 10)
            };
            trade.OpenTradeQuantityObjects.Add(new OpenTradeQuantityObject(unitOfWork) { Quantity = quantity, Price = price });
            return trade;
        }

        [Fact]
        public void OpenShareTradeGivesItsPriceQuantityAndExpenseTotalsAndTheBrokerageRuleUsesThem()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            OpenShareTradeObject trade = ShareTrade(unitOfWork, 10000, 12.34m);
            trade.TradeExpenseObjects.Add(new TradeExpenseObject(unitOfWork) { TradeExpenseType = TradeExpenseType.Margin, Amount = 10m });
            trade.TradeExpenseObjects.Add(new TradeExpenseObject(unitOfWork) { TradeExpenseType = TradeExpenseType.Brokerage, Amount = 5m });
            trade.TradeExpenseObjects.Add(new TradeExpenseObject(unitOfWork) { TradeExpenseType = TradeExpenseType.Other, Amount = 2m });
            var parameters = new Dictionary<string, object>();

            TradeDictionaryWriter.WriteOpenTrade(trade, new[] { parameters });

            Assert.Equal(17m, parameters[nameof(CalculationInput.BuyTradeExpensesTotal)]);
            Assert.Equal(10m, parameters[nameof(CalculationInput.BuyTradeExpensesMarginTotal)]);
            Assert.Equal(5m, parameters[nameof(CalculationInput.BuyTradeExpensesBrokerageTotal)]);
            Assert.Equal(2m, parameters[nameof(CalculationInput.BuyTradeExpensesMiscellaneousTotal)]);
            Assert.Equal(0m, parameters[nameof(CalculationInput.TotalQuantitySold)]);

            // A brokerage rule of 0.11% of the trade value with a minimum fee.
            var script = CsvServices.CreateFormulaScript("Math.max(InitialQuantityToSell * OpenPrice * 0.0011, 19.95)");
            var values = new Dictionary<string, object>
            {
                ["InitialQuantityToSell"] = parameters[nameof(CalculationInput.InitialQuantityToSell)],
                ["OpenPrice"] = parameters[nameof(CalculationInput.OpenPrice)]
            };
            Assert.Equal(135.740m, script.Evaluate(values).Value.GetDecimal());
        }

        [Fact]
        public void AFuturesTradeAlsoGivesItsTickAndMarginValues()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var trade = new OpenFuturesTradeObject(unitOfWork)
            {
                TickerBaseObject = new FuturesTickerObject(unitOfWork) { Symbol = "SPI", MarketObject = new MarketObject(unitOfWork) },
                AccountObject = new AccountObject(unitOfWork),
                CurrencyConversionRateObject = new CurrencyConversionRateObject(unitOfWork),
                TickSize = 1m,
                TickValue = 25m,
                IsFixedMargin = true,
                LeverageOrMarginPerContract = 3500m
            };
            trade.OpenTradeQuantityObjects.Add(new OpenTradeQuantityObject(unitOfWork) { Quantity = 2, Price = 7000m });
            var parameters = new Dictionary<string, object>();

            TradeDictionaryWriter.WriteOpenTrade(trade, new[] { parameters });

            Assert.Equal(25m, parameters[nameof(CalculationInput.TickValue)]);
            Assert.Equal(3500m, parameters[nameof(CalculationInput.MarginPerContract)]);
            Assert.Equal(2m, parameters[nameof(CalculationInput.InitialQuantityToSell)]);
        }
    }
}
