using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.ImportTransaction.Core;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;
using PortfolioManager.Util;
using PortfolioManager.Util.DateTimeParse;
using PortfolioManager.Validation.Validator.ImportTransaction.Core;
using Xunit;

namespace PortfolioManager.Tests.Import
{
    /// <summary>
    /// The import wizard's pipeline without its windows: CSV text to a table (CsvImportHelper), the
    /// table's columns to field mappings (CsvColumnMapper2), rows to trades (TradeImporter), and
    /// each trade's own validation.
    /// </summary>
    public class TransactionImportTests
    {
        private static DataTable Parse(string text, int linesToSkip = 0)
        {
            var configuration = new CsvConfigurationModel { NumberOfLinesToSkip = linesToSkip };
            var result = CsvImportHelper.ParseCsv(text, configuration);
            Assert.Equal(Views.ResultKind.Value, result.ResultType);
            return result.Value;
        }

        private static List<TradeBase> Build(DataTable table, AutoCreateDictionary<int, Errors> errorsPerRow, params FieldType[] fieldTypes)
        {
            IList<ColumnToFieldMap> maps = CsvColumnMapper2.BuildColumnMappings(table);
            for (int i = 0; i < maps.Count; i++)
            {
                maps[i].FieldType = fieldTypes[i];
            }

            var defaults = new TradeDefaultsProvider(InstrumentType.Share, PositionType.Long, "ASX", "FXCM", DateTimeFormat.UK_DATE);
            return TradeImporter.BuildTrades(errorsPerRow, maps, table, defaults, CancellationToken.None).ToList();
        }

        [Fact]
        public void ABuyRowBecomesAnOpenShareTradeOnTheDefaultMarketThatPassesValidation()
        {
            DataTable table = Parse("Skipped preamble\nType;Code;Units;Cost\nBuy;BHP;100;12.5\n", linesToSkip: 1);
            var errorsPerRow = new AutoCreateDictionary<int, Errors>();

            List<TradeBase> trades = Build(table, errorsPerRow, FieldType.TransactionType, FieldType.Symbol, FieldType.Quantity, FieldType.Price);

            var trade = Assert.IsType<OpenShareTrade>(Assert.Single(trades));
            Assert.Equal("BHP", trade.TickerSymbol);
            Assert.Equal("ASX", trade.MarketName);
            Assert.Equal(100m, trade.Quantity);
            Assert.Equal(12.5m, trade.Price);
            // No date column was mapped: that is the row's only error.
            Assert.Single(errorsPerRow[0].ErrorsByCategory);

            trade.TransactionDateTime = new DateTime(2020, 3, 16);
            Assert.True(trade.Validate());
        }

        [Fact]
        public void AnUnknownTransactionTypeDropsTheRowWhileABadQuantityKeepsIt()
        {
            DataTable table = Parse("Type;Code;Units;Cost\nHold;BHP;100;12.5\nSell;RIO;many;40\n");
            var errorsPerRow = new AutoCreateDictionary<int, Errors>();

            List<TradeBase> trades = Build(table, errorsPerRow, FieldType.TransactionType, FieldType.Symbol, FieldType.Quantity, FieldType.Price);

            var trade = Assert.IsType<CloseShareTrade>(Assert.Single(trades));
            Assert.Equal("RIO", trade.TickerSymbol);
            Assert.True(errorsPerRow.ContainsKey(0));
            Assert.True(errorsPerRow.ContainsKey(1));
        }

        [Fact]
        public void ATradeWithoutAPriceFailsValidation()
        {
            var trade = new OpenShareTrade { MarketName = "ASX", TickerSymbol = "BHP", Quantity = 10m, Price = 0m, TransactionDateTime = new DateTime(2020, 3, 16) };

            Assert.False(trade.Validate());
            Assert.True(trade.ValidationErrors.HasErrors);
        }

        [Fact]
        public void AMarginTradeRunsTheMarginRules()
        {
            var trade = new OpenShareMarginTrade { MarketName = "ASX", TickerSymbol = "BHP", Quantity = 10m, Price = 5m, TransactionDateTime = new DateTime(2020, 3, 16), IsFixedMargin = false, LeverageOrMarginPerContract = 100m };

            // A leverage percentage must lie strictly between 0 and 100.
            Assert.False(trade.Validate());

            trade.LeverageOrMarginPerContract = 50m;
            Assert.True(trade.Validate());
        }

        [Fact]
        public void AHeaderWithoutRowsIsNoData()
        {
            var result = CsvImportHelper.ParseCsv("Type;Code\n", new CsvConfigurationModel());

            Assert.Equal(Views.ResultKind.Error, result.ResultType);
        }

        [Fact]
        public void TheReaderSettingsRejectADelimiterThatIsTheQuote()
        {
            var configuration = new CsvConfigurationModel();
            Assert.False(new CsvConfigurationModelValidator(configuration).Errors.HasErrors);

            configuration.Delimiter = "\"";
            Assert.True(new CsvConfigurationModelValidator(configuration).Errors.HasErrors);
        }

        [Fact]
        public void AScriptSourceGivesTheTextItsFileEvaluatesTo()
        {
            string path = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(path, "var header = 'Type;Code';\nheader");

                var text = new FileCsvSourcePlugin(path).GetCsvText(CancellationToken.None, _ => { });
                Assert.Equal("Type;Code", text.Value);
            }
            finally
            {
                System.IO.File.Delete(path);
            }

            var missing = new FileCsvSourcePlugin(path).GetCsvText(CancellationToken.None, _ => { });
            Assert.Equal(Views.ResultKind.Error, missing.ResultType);
        }
    }
}
