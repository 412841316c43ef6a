using Xunit;

namespace PortfolioManager.Tests.Formula
{
    /// <summary>
    /// The Date and JSON built-ins of the formula runtime, taken from the global object of a new
    /// Context.
    /// </summary>
    public class ScriptRuntimeDateJsonTests
    {
        // JSON's parse and stringify are registered under these names in ExpressionFunction.
        private const string Parse = ".ýű…đ()";

        private const string Stringify = ".Ą硺ň()";

        private static FormulaValue Call(FormulaValue target, string name, params FormulaValue[] arguments)
        {
            return target.AsExtended().ResolveName(name).As<IFunctionInvoker>().Invoke(target, arguments);
        }

        [Fact]
        public void DateUtcCountsMillisecondsSince1970AndCarriesMonthsIntoTheYear()
        {
            var date = new Context().GetGlobal().ResolveName("Date");
            string utc = ResourceStrings.Lookup(-467442845);

            Assert.Equal(1577923200000d, Call(date, utc, 2020, 0, 2).GetDouble());
            Assert.Equal(1577923200000d, Call(date, utc, 2019, 12, 2).GetDouble());
            Assert.True(double.IsNaN(Call(date, utc, double.NaN, 0).GetDouble()));

            // A constructed date gives its time value back through the prototype's valueOf.
            var created = date.As<IExpressionCombiner>().Create(new FormulaValue[] { 1500d });
            Assert.Equal(1500d, Call(created, ResourceStrings.Lookup(-467442766)).GetDouble());
            // Constructed from fields, the date is local time.
            var local = date.As<IExpressionCombiner>().Create(new FormulaValue[] { 2020, 0, 2 });
            double offset = System.TimeZoneInfo.Local.GetUtcOffset(new System.DateTime(2020, 1, 2)).TotalMilliseconds;
            Assert.Equal(1577923200000d - offset, Call(local, ResourceStrings.Lookup(-467442766)).GetDouble());
            // Called, Date gives the current local time as text.
            Assert.Matches(@"^\w{3} \w{3} \d\d \d{4} \d\d:\d\d:\d\d GMT[+-]\d{4}$", date.As<IFunctionInvoker>().Invoke(date, new FormulaValue[0]).GetString());
        }

        [Fact]
        public void JsonRoundTripsAnObjectAndRefusesACycle()
        {
            var json = new Context().GetGlobal().ResolveName("JSON");
            const string text = "{\"price\":1.5,\"name\":\"A \\\"B\\\"\"}";

            var parsed = Call(json, Parse, text);
            Assert.Equal(1.5d, parsed.AsExtended().ResolveName("price").GetDouble());
            Assert.Equal("A \"B\"", parsed.AsExtended().ResolveName("name").GetString());
            Assert.Equal(text, Call(json, Stringify, parsed, FormulaValue.Undefined, FormulaValue.Undefined).GetString());
            Assert.Equal("{\n  \"price\": 1.5,\n  \"name\": \"A \\\"B\\\"\"\n}", Call(json, Stringify, parsed, FormulaValue.Null, 2).GetString());

            var list = Call(json, Parse, "[3,null]").AsExtended();
            Assert.Equal(2d, list.ResolveName(ResourceStrings.Lookup(-467440394)).GetDouble());
            Assert.True(list.ResolveName("1").Kind == FormulaValue.ValueKind.Null);

            parsed.AsExtended().FastAddProperty("self", parsed, true, true, true);
            Assert.Throws<ErrorDetailException>(() => Call(json, Stringify, parsed, FormulaValue.Undefined, FormulaValue.Undefined));
            Assert.Throws<ErrorDetailException>(() => Call(json, Parse, "{\"a\":}"));
        }
    }
}
