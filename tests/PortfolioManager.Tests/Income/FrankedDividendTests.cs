using System;
using FluentValidation;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Tests.Persistence;
using Xunit;

namespace PortfolioManager.Tests.Income
{
    public class FrankedDividendTests
    {
        [Fact]
        public void FullyFrankedDividendGrossesUpByTheCompanyTaxCredit()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var dividend = new AustralianDividendObject(unitOfWork) { Quantity = 1000m, RatePerUnit = 0.05m, PercentFranked = 0.8m, CompanyTaxPercentRate = 0.3m };

            // 50 paid, 40 of it franked: credit 40 * 0.3 / 0.7.
            Assert.Equal(40m, dividend.FrankedAmount);
            Assert.Equal(10m, dividend.UnfrankedAmount);
            Assert.Equal(17.14m, Math.Round(dividend.FrankingCreditAmount, 2));
            Assert.Equal(67.14m, Math.Round(dividend.GrossIncomeAmount, 2));
        }

        [Fact]
        public void ValidatorRefusesAMissingPayDateAndAWholeNumberPercentage()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var dividend = new AustralianDividendObject(unitOfWork) { Quantity = 100m, RatePerUnit = 0.05m, IncomePaymentDate = default(DateTime), PercentFranked = 30m };

            var result = new AustralianDividendValidator().Validate(dividend, o => o.IncludeRuleSets("AUB_RuleSet"));

            Assert.Contains(result.Errors, e => e.PropertyName == nameof(AustralianDividendObject.IncomePaymentDate));
            Assert.Contains(result.Errors, e => e.PropertyName == nameof(AustralianDividendObject.PercentFranked));
        }
    }
}
