using System;
using System.Collections.Generic;
using Xunit;

namespace PortfolioManager.Tests.Formula
{
    public class FormulaScriptTests
    {
        private static Dictionary<string, object> Values(params (string, object)[] values)
        {
            var result = new Dictionary<string, object>();
            foreach (var (name, value) in values)
            {
                result[name] = value;
            }
            return result;
        }

        [Fact]
        public void ArithmeticConditionalAndFunctionCallGiveTheValue()
        {
            var script = CsvServices.CreateFormulaScript(
                "function fee(amount) { return amount > 1000 ? amount * 0.001 : 9.95; }\n" +
                "var total = Price * Quantity;\n" +
                "if (total > 5000) { total = total + Round(fee(total), 1); } else total = 0;\n" +
                "total");
            script.AddVariable("Round", (Func<decimal, int, decimal>)((value, digits) => Math.Round(value, digits)));

            var result = script.Evaluate(Values(("Price", 12.5m), ("Quantity", 500)));

            Assert.Equal(Views.ResultKind.Value, result.ResultType);
            Assert.True(result.Value.IsDecimal());
            Assert.Equal(6256.2m, result.Value.GetDecimal());
        }

        [Fact]
        public void ParameterAndIncludeAreUsed()
        {
            // As FormulaQuery builds it: the include's text goes first, the parameter is a variable.
            var script = CsvServices.CreateFormulaScript("function withTax(x) { return x * (1 + TaxRate); }\n" + "withTax(Amount)");
            script.AddVariable("TaxRate", 0.1m);

            var result = script.Evaluate(Values(("Amount", 200m)));

            Assert.Equal(220m, result.Value.GetDecimal());
        }

        [Fact]
        public void BrokerageFormulaGivesTheExpenseOfATrade()
        {
            // A brokerage formula as a trade expense formula has it: a rate on the trade's value
            // with a minimum fee, evaluated with the trade's values as the expense editor passes them.
            var script = CsvServices.CreateFormulaScript("Math.max(Quantity * Price * Rate, MinimumFee)");
            script.AddVariable("Rate", 0.0011m);
            script.AddVariable("MinimumFee", 19.95m);

            Assert.Equal(19.95m, script.Evaluate(Values(("Quantity", 1000), ("Price", 12.34m))).Value.GetDecimal());
            Assert.Equal(135.740m, script.Evaluate(Values(("Quantity", 10000), ("Price", 12.34m))).Value.GetDecimal());
        }

        [Fact]
        public void SyntaxErrorIsReportedWithItsPosition()
        {
            bool valid = CsvServices.GetInstance().VerifyClassIntegrity("var x = 1;\nvar y = (x + ;", out Exception exception);

            Assert.False(valid);
            var parseException = Assert.IsType<ParseException>(exception);
            Assert.Equal(2, parseException.Row);
            Assert.Equal(14, parseException.Column);
            Assert.Contains("Unexpected ';'", exception.Message);
        }

        [Fact]
        public void UnknownFunctionIsTheErrorOfTheResult()
        {
            var result = CsvServices.CreateFormulaScript("var a = 1;\na + Commission(a)").Evaluate();

            Assert.Equal(Views.ResultKind.Error, result.ResultType);
            Assert.Equal("Line 2, column 5: Unknown function 'Commission'", result.Error.Exception.Message);
        }

        [Fact]
        public void EnumTypeVariableGivesItsValuesByName()
        {
            var script = CsvServices.CreateFormulaScript("Day == Weekday.Friday ? 'weekend next' : 'not yet'");
            script.AddVariable("Weekday", typeof(DayOfWeek));

            Assert.Equal("weekend next", script.Evaluate(Values(("Day", DayOfWeek.Friday))).Value.ToString());
            Assert.Equal("not yet", script.Evaluate(Values(("Day", DayOfWeek.Monday))).Value.ToString());
        }

        [Fact]
        public void ExceptionOfACalledFunctionIsTheErrorOfTheResult()
        {
            var script = CsvServices.CreateFormulaScript("Lookup('XYZ')");
            script.AddVariable("Lookup", (Func<string, decimal>)(code => throw new ArgumentException("No ticker " + code)));

            var result = script.Evaluate();

            Assert.Equal(Views.ResultKind.Error, result.ResultType);
            Assert.Equal("Line 1, column 1: No ticker XYZ", result.Error.Exception.Message);
        }

        [Fact]
        public void RuntimeBuiltInsAndItsOperatorRulesRunInAFormula()
        {
            // A double from the runtime's Number times a decimal gives a decimal: decimal wins.
            var product = CsvServices.CreateFormulaScript("Number('2.5') * Quantity").Evaluate(Values(("Quantity", 2)));
            Assert.True(product.Value.IsDecimal());
            Assert.Equal(5m, product.Value.GetDecimal());

            var byZero = CsvServices.CreateFormulaScript("1 / (Price - Price)").Evaluate(Values(("Price", 3m)));
            Assert.Equal(Views.ResultKind.Error, byZero.ResultType);
            Assert.StartsWith("Line 1, column 1: ", byZero.Error.Exception.Message);

            // An error the runtime throws (JSON's parse of text that is not JSON) is the result's error.
            var script = CsvServices.CreateFormulaScript("JSON[Parse]('{')");
            script.AddVariable("Parse", ".ýű…đ()");
            Assert.IsType<ErrorDetailException>(script.Evaluate().Error.Exception);
        }

        [Fact]
        public void DefinedPropertyKeepsItsFlagsAndAMixedDescriptionIsRefused()
        {
            // The description's member names (value, get) are hidden strings: the formula gets them as V and G.
            var script = CsvServices.CreateFormulaScript(
                "var o = Object(); var d = Object(); d[V] = 5; if (Mixed) d[G] = function () { return 1; };\n" +
                "Object.defineProperty(o, 'x', d); if (Write) o.x = 7; Object.getOwnPropertyDescriptor(o, 'x')[V] + o.x");
            script.AddVariable("V", ResourceStrings.Lookup(-467419778));
            script.AddVariable("G", ResourceStrings.Lookup(-467420173));

            Assert.Equal(10m, script.Evaluate(Values(("Mixed", false), ("Write", false))).Value.GetDecimal());
            // Not writable (the flag was not given), so the assignment is refused.
            Assert.IsType<ErrorDetailException>(script.Evaluate(Values(("Mixed", false), ("Write", true))).Error.Exception);
            Assert.IsType<ErrorDetailException>(script.Evaluate(Values(("Mixed", true), ("Write", false))).Error.Exception);
        }

        [Fact]
        public void NegativeDecimalIsFormattedLikeAPositiveOneAfterTheSign()
        {
            // Decimal's prototype, its locale text function and Function's call are hidden names: the formula gets them as P, L and C.
            var script = CsvServices.CreateFormulaScript("Decimal[P][L][C](Amount)");
            script.AddVariable("P", ResourceStrings.Lookup(-467440455));
            script.AddVariable("L", ResourceStrings.Lookup(-467440178));
            script.AddVariable("C", ResourceStrings.Lookup(-467445245));

            string positive = script.Evaluate(Values(("Amount", 1234.5m))).Value.ToString();
            Assert.Equal(ResourceStrings.Lookup(-467442407) + positive, script.Evaluate(Values(("Amount", -1234.5m))).Value.ToString());
        }

        [Fact]
        public void ValuesOfOneRunDoNotStayForTheNext()
        {
            var script = CsvServices.CreateFormulaScript("Rate = Rate * 2; Rate");
            script.AddVariable("Rate", 3m);

            Assert.Equal(6m, script.Evaluate().Value.GetDecimal());
            Assert.Equal(6m, script.Evaluate().Value.GetDecimal());
            Assert.Equal(10m, script.Evaluate(Values(("Rate", 5m))).Value.GetDecimal());
        }
    }
}
