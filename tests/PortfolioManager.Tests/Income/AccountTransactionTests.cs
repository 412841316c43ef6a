using PortfolioManager.DatabaseModel;
using PortfolioManager.Tests.Persistence;
using PortfolioManager.Validation.Validator.DatabaseModel;
using Xunit;

namespace PortfolioManager.Tests.Income
{
    public class AccountTransactionTests
    {
        [Fact]
        public void ValidatorRefusesADepositWithoutAnAmount()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var currency = new CurrencyObject(unitOfWork) { Code = "AUD" };
            var deposit = new AccountTransactionObject(unitOfWork)
            {
                AccountObject = new AccountObject(unitOfWork),
                CurrencyConversionRateObject = new CurrencyConversionRateObject(unitOfWork) { SourceCurrencyObject = currency, TargetCurrencyObject = currency, ConversionRate = 1m },
                AccountTransactionType = AccountTransactionType.Credit,
                Amount = 250m
            };

            Assert.False(new AccountTransactionObjectValidator(deposit).Errors.HasErrors);

            // New transactions start at zero (AfterConstruction); saving one unchanged is refused.
            deposit.Amount = 0m;
            Assert.True(new AccountTransactionObjectValidator(deposit).Errors.HasErrors);
        }
    }
}
