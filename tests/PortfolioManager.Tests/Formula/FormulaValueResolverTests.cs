using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Tests.Persistence;
using Xunit;

namespace PortfolioManager.Tests.Formula
{
    /// <summary>
    /// The values a user gives a formula's parameters, kept per owner (map, alert, ...) as saved
    /// value records on the parameter.
    /// </summary>
    public class FormulaValueResolverTests
    {
        [Fact]
        public void MapValueStartsAtTheDefaultAndIsCreatedOnce()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var user = new UserObject(unitOfWork);
            var parameter = new IntegerParameterObject(unitOfWork) { Name = "days", DefaultValue = 7 };
            var map = new CurrencyConversionMapObject(unitOfWork);

            Assert.Equal(7, FormulaValueResolver.ResolveIntegerFromCurrencyConversionMap(user, parameter, map));
            Assert.False(FormulaValueResolver.TryResolveFromCurrencyConversionMap(user, parameter, map, out var created));
            ((IntegerSavedValueObject)created).Value = 30;

            Assert.True(FormulaValueResolver.TryResolveFromCurrencyConversionMap(user, parameter, map, out var found));
            Assert.Same(created, found);
            Assert.Equal(30, FormulaValueResolver.ResolveIntegerFromCurrencyConversionMap(user, parameter, map));
            // Another map and another user still read the default.
            Assert.Equal(7, FormulaValueResolver.ResolveIntegerFromCurrencyConversionMap(user, parameter, new CurrencyConversionMapObject(unitOfWork)));
            Assert.Equal(7, FormulaValueResolver.ResolveIntegerFromCurrencyConversionMap(new UserObject(unitOfWork), parameter, map));
        }

        [Fact]
        public void AlertKeepsConditionAndMessageValuesApart()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var user = new UserObject(unitOfWork);
            var parameter = new IntegerParameterObject(unitOfWork) { Name = "limit", DefaultValue = 1 };
            var alert = new AlertObject(unitOfWork);

            FormulaValueResolver.TryResolveFromAlert(user, parameter, alert, ValidationItemKind.Condition, out var condition);
            ((IntegerSavedValueObject)condition).Value = 5;

            Assert.False(FormulaValueResolver.TryResolveFromAlert(user, parameter, alert, ValidationItemKind.Message, out var message));
            Assert.NotSame(condition, message);
            Assert.Equal(5, FormulaValueResolver.ResolveIntegerFromAlert(user, parameter, alert, ValidationItemKind.Condition));
            Assert.Equal(1, FormulaValueResolver.ResolveIntegerFromAlert(user, parameter, alert, ValidationItemKind.Message));
        }
    }
}
