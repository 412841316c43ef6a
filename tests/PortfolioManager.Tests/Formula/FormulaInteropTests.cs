using Xunit;

namespace PortfolioManager.Tests.Formula
{
    public class FormulaInteropTests
    {
        public class Position
        {
            public decimal Units = 250m;

            public string Describe(int value) => "int";

            public string Describe(decimal value) => "decimal";

            public decimal Total(string label, params decimal[] amounts)
            {
                decimal total = 0m;
                foreach (var amount in amounts)
                {
                    total += amount;
                }
                return total;
            }
        }

        private static FormulaValue Run(string source)
        {
            var script = new FormulaScript(source);
            script.AddVariable("p", new Position());
            var result = script.Evaluate();
            Assert.Equal(Views.ResultKind.Value, result.ResultType);
            return result.Value;
        }

        [Fact]
        public void OverloadWhoseTypeTheArgumentHasWins()
        {
            // A formula number is a decimal: Describe(decimal) wins over Describe(int), declared first.
            Assert.Equal("decimal", Run("p.Describe(2)").GetString());
        }

        [Fact]
        public void ParamsArgumentsArePackedIntoTheArray()
        {
            Assert.Equal(6.5m, Run("p.Total('fees', 1, 2, 3.5)").GetDecimal());
            Assert.Equal(0m, Run("p.Total('fees')").GetDecimal());
        }

        [Fact]
        public void FieldIsReadThroughItsAccessor()
        {
            Assert.Equal(250m, Run("p.Units").GetDecimal());
        }
    }
}
