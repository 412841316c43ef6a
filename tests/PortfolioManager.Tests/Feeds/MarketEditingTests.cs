using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Tests.Persistence;
using PortfolioManager.Validation.Validator.DatabaseModel;
using Xunit;

namespace PortfolioManager.Tests.Feeds
{
    /// <summary>
    /// Markets and trading-hours templates as their editors keep them, on an embedded Firebird file:
    /// the market editor's save check refuses a name another market holds, a template marked for
    /// deletion gives its name up to a new one, and a period must span some time.
    /// </summary>
    public class MarketEditingTests
    {
        [Fact]
        public void MarketEditorsSaveCheckRefusesATakenName()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var dollar = new CurrencyObject(unitOfWork) { Name = "Australian Dollar", Code = "AUD" };
            new MarketObject(unitOfWork) { Name = "ASX", MarketType = MarketType.Ordinary, CurrencyObject = dollar };
            var market = new MarketObject(unitOfWork) { Name = "ASX", MarketType = MarketType.Ordinary, CurrencyObject = dollar };

            Assert.True(new MarketObjectValidator(market, true).Errors.HasErrors);

            market.Name = "Chi-X";
            Assert.False(new MarketObjectValidator(market, true).Errors.HasErrors);
        }

        [Fact]
        public void TemplateMarkedForDeletionGivesUpItsName()
        {
            using var database = new FirebirdDatabase();
            using (var unitOfWork = database.NewUnitOfWork())
            {
                var old = new MarketTradingHoursTemplateObject(unitOfWork) { Name = "ASX hours" };
                unitOfWork.CommitChanges();

                MarketTradingHoursTemplateSource.SetMarkedForDeletion(old, true);
                new MarketTradingHoursTemplateObject(unitOfWork) { Name = "ASX hours" };
                unitOfWork.CommitChanges();
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                var named = MarketTradingHoursTemplateSource.QueryTemplatesByName(unitOfWork, false, "ASX hours").ToList();
                Assert.Single(named);
                Assert.Null(named[0].MarkedForDeletionRecord);
            }
        }

        [Fact]
        public void PeriodThatEndsWhenItStartsIsRefused()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var template = new MarketTradingHoursTemplateObject(unitOfWork) { Name = "ASX hours", TimeZoneID = "UTC" };
            var period = new MarketTradingHoursPeriodObject(unitOfWork) { MarketTradingHoursTemplateObject = template };

            Assert.True(new MarketTradingHoursPeriodObjectValidator(period).Errors.HasErrors);

            period.StartTime = new System.TimeSpan(10, 0, 0);
            period.EndTime = new System.TimeSpan(16, 0, 0);
            Assert.False(new MarketTradingHoursPeriodObjectValidator(period).Errors.HasErrors);
        }
    }
}
