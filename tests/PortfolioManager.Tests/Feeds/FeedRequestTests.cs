using System;
using PortfolioManager.Core;
using Xunit;

namespace PortfolioManager.Tests.Feeds
{
    public class FeedRequestTests
    {
        private static readonly TickerKey Ticker = TickerKey.FromMessageData(new[] { "42" });

        // The scheduler queues a missing end-of-day range with its start first; the engine picks the
        // end-of-day feed by the query's kind.
        [Fact]
        public void EndOfDayRangeIsQueuedAsEndOfDayDownload()
        {
            var counter = new UsageCounter(false);
            var query = PriceQuery.CreateForSpan(new DataFeedGroupKey(7L), Ticker, counter, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));

            Assert.Equal(DownloadKind.DownloadEndOfDayData, query.GetPortfolio());
            Assert.Same(counter, query.GetPriceSource());
            Assert.Equal(new DateTime(2024, 1, 1), query.GetEndDate());
            Assert.Equal(new DateTime(2024, 1, 31), query.GetStartDate());
        }

        [Fact]
        public void EachFactoryQueuesItsOwnKind()
        {
            var key = new DataFeedGroupKey(7L);
            var counter = new UsageCounter(false);
            var day = new DateTime(2024, 1, 1);

            Assert.Equal(DownloadKind.DownloadTickerInfoData, PriceQuery.Create(key, Ticker, counter).GetPortfolio());
            Assert.Equal(DownloadKind.DownloadHistoricalDividendData, PriceQuery.CreateForRange(key, Ticker, counter, day, day).GetPortfolio());
            Assert.Equal(DownloadKind.DownloadRealtimeData, PriceQuery.CreateForInterval(key, Ticker, counter, day, day).GetPortfolio());
            Assert.Equal(DownloadKind.DownloadTickData, PriceQuery.CreateForWindow(key, Ticker, counter, day, day).GetPortfolio());
        }

        private sealed class PolledFeed
        {
            public static string Name => "polled";
        }

        // A plug-in type is a data feed only when it has the members every feed declares and fits
        // one of the base-type rule sets.
        [Fact]
        public void FeedTypeNeedsCommonMembersAndOneRuleSet()
        {
            var registry = new FeedTypeRegistry();
            registry.RegisterType(false, "Name", typeof(string));
            Assert.False(registry.IsRegistered(typeof(PolledFeed)));

            var rules = new TypeMatchRules(false);
            rules.AddAssignableType(typeof(PolledFeed));
            registry.AddRules(rules);

            Assert.True(registry.IsRegistered(typeof(PolledFeed)));
            Assert.False(registry.IsRegistered(typeof(string)));
        }

        // The engine runs queued commands through TryRunExclusive on a timer thread; a command
        // that throws must not leave the lock held, or every later tick and Stop/Start is shut out.
        [Fact]
        public void ACommandRunThatThrowsReleasesTheEngineLock()
        {
            var runner = new SyncLockRunner();
            Assert.Throws<InvalidOperationException>(() => runner.TryRunExclusive(() => throw new InvalidOperationException()));

            var ranOnAnotherThread = false;
            var timerThread = new System.Threading.Thread(() => ranOnAnotherThread = runner.TryRunExclusive(() => { }));
            timerThread.Start();
            timerThread.Join();
            Assert.True(ranOnAnotherThread);
        }

        [Fact]
        public void FactoryArgumentsMustMatchTheirTypes()
        {
            Type[] types = { typeof(string) };

            Assert.True(ArgumentValidator.Validate(false, new object[] { "a" }, types));
            Assert.False(ArgumentValidator.Validate(false, new object[] { null }, types));
            Assert.True(ArgumentValidator.Validate(true, new object[] { null }, types));
            Assert.False(ArgumentValidator.Validate(false, new object[] { 1 }, types));
            Assert.False(ArgumentValidator.Validate(false, new object[0], types));
        }
    }
}
