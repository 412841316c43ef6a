using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Tests.Persistence;
using Xunit;

namespace PortfolioManager.Tests.Formula
{
    /// <summary>
    /// A value a user saves for a formula's integer parameter, checked as SavedValueObjectsValidator
    /// checks it (rule set "Name").
    /// </summary>
    public class SavedValueRulesTests
    {
        [Fact]
        public void SavedIntegerMustLieWithinItsParametersRange()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var parameter = new IntegerParameterObject(unitOfWork) { Name = "days", MinValue = 1, MaxValue = 30, DefaultValue = 7 };
            var saved = new IntegerSavedValueObject(unitOfWork) { IntegerParameterObject = parameter, Value = 30 };
            var rules = new IntegerSavedValueRules();

            Assert.True(rules.Validate(saved, o => o.IncludeRuleSets("Name")).IsValid);
            saved.Value = 31;
            Assert.False(rules.Validate(saved, o => o.IncludeRuleSets("Name")).IsValid);
            saved.Value = 0;
            Assert.False(rules.Validate(saved, o => o.IncludeRuleSets("Name")).IsValid);
        }
    }
}
