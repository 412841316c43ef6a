using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Income.Common;
using PortfolioManager.Tests.Persistence;
using Xunit;

namespace PortfolioManager.Tests.Income
{
    public class TrustDistributionTests
    {
        [Fact]
        public void NetTakesTheWithholdingOffTheTotalAndGrossAddsTheFrankingCredit()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var distribution = new TrustDistributionObject(unitOfWork)
            {
                Quantity = 1000m, RatePerUnit = 0.125m, ResidentWithholdingTax = 10m, NonResidentWithholdingTax = 2m, FrankingCreditAmount = 15m
            };

            Assert.Equal(125m, distribution.TotalIncomeAmount);
            Assert.Equal(113m, distribution.NetIncomeAmount);
            Assert.Equal(140m, distribution.GrossIncomeAmount);
        }
    }
}
