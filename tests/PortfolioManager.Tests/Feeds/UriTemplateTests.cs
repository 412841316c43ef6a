using System;
using System.Collections.Specialized;
using Xunit;

namespace PortfolioManager.Tests.Feeds
{
    public class UriTemplateTests
    {
        [Fact]
        public void PathAndQueryHolesAreFilledAndEscaped()
        {
            var query = new NameValueCollection { { "crumb", "a/b" }, { "symbol", "BHP.AX" }, { "period1", "1700000000" } };

            Uri uri = new UriTemplate("v7/finance/download/{symbol}?period1={period1}&interval=1d&crumb={crumb}").BindByName(new Uri("http://127.0.0.1:8080/"), query);

            Assert.Equal("http://127.0.0.1:8080/v7/finance/download/BHP.AX?period1=1700000000&interval=1d&crumb=a%2Fb", uri.AbsoluteUri);
        }

        [Fact]
        public void QueryOnlyTemplateKeepsTheBasePath()
        {
            var query = new NameValueCollection { { "symbol", "AB&C" } };

            Uri uri = new UriTemplate("?symbols={symbol}").BindByName(new Uri("http://127.0.0.1/v7/finance/quote"), query);

            Assert.Equal("http://127.0.0.1/v7/finance/quote?symbols=AB%26C", uri.AbsoluteUri);
        }

        [Fact]
        public void ExpansionLeavesOutNamesWithoutValueAndMissingPathSegment()
        {
            var query = new NameValueCollection { { "function", "TIME_SERIES_DAILY" }, { "apikey", "K" }, { "Symbol", "X" } };

            Uri expanded = new UriTemplate("query{?function,symbol,outputsize,apikey}").BindByName(new Uri("http://127.0.0.1/"), query);
            Uri path = new UriTemplate("{Version}/finance/quoteSummary/{Symbol}?modules=summaryDetail&v={v}").BindByName(new Uri("http://127.0.0.1"), query);

            Assert.Equal("http://127.0.0.1/query?function=TIME_SERIES_DAILY&symbol=X&apikey=K", expanded.AbsoluteUri);
            Assert.Equal("http://127.0.0.1/finance/quoteSummary/X?modules=summaryDetail", path.AbsoluteUri);
        }
    }
}
