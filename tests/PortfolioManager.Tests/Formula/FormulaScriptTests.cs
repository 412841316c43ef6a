using System;
using System.Collections.Generic;
using Xunit;

namespace PortfolioManager.Tests.Formula
{
    public class FormulaScriptTests
    {
        [Fact]
        public void ArithmeticConditionalAndFunctionCallGiveTheValue()
        {
            var script = CsvServices.CreateFormulaScript(
                "function fee(amount) { return amount > 1000 ? amount * 0.001 : 9.95; }\n" +
                "var total = Price * Quantity;\n" +
                "if (total > 5000) { total = total + Round(fee(total), 1); } else total = 0;\n" +
                "total");
            script.AddVariable("Round", (Func<decimal, int, decimal>)((value, digits) => Math.Round(value, digits)));

            var result = script.Evaluate(new Dictionary<string, object> { { "Price", 12.5m }, { "Quantity", 500 } });

            Assert.Equal(Views.ResultKind.Value, result.ResultType);
            Assert.True(result.Value.IsDecimal());
            Assert.Equal(6256.2m, result.Value.GetDecimal());
        }
    }
}
