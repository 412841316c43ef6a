using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Tests.Persistence;
using PortfolioManager.Validation.Validator.DatabaseModel;
using Xunit;

namespace PortfolioManager.Tests.Formula
{
    /// <summary>
    /// An account testing value of a formula's testing data set, checked under the rule set
    /// TestingDataSetObjectValidator asks for (TransactionAction.Save).
    /// </summary>
    public class TestingValueRulesTests
    {
        [Fact]
        public void AccountTestingValueWithoutAnAccountIsRefusedOnSave()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var value = new AccountTestingValueObject(unitOfWork) { Name = "account" };

            var result = new AccountTestingValueObjectValidator().Validate(value, o => o.IncludeRuleSets(TransactionAction.Save));

            Assert.Contains(result.Errors, e => e.PropertyName == nameof(AccountTestingValueObject.Value));
        }
    }
}
