using System;
using System.Linq;
using Xunit;

namespace PortfolioManager.Tests.Foundation
{
    public class DateSelectionTests
    {
        private static DateTime At(int day, int hour, int minute, int second, int millisecond = 0)
            => new DateTime(2024, 3, day, hour, minute, second, millisecond);

        [Fact]
        public void RealtimeSelectionIsSplitToTheSecondAroundTheStoredRange()
        {
            var splitter = new PeriodSplitter();
            splitter.SelectDates(new[] { At(1, 12, 0, 0), At(1, 10, 0, 0) });

            var parts = splitter.SplitRange(At(1, 10, 30, 0, 500), At(1, 11, 0, 0)).ToList();

            Assert.Equal(2, parts.Count);
            Assert.Equal(At(1, 11, 0, 1), parts[0].StartDate);
            Assert.Equal(At(1, 12, 0, 0), parts[0].EndDate);
            Assert.Equal(At(1, 10, 0, 0), parts[1].StartDate);
            Assert.Equal(At(1, 10, 29, 59), parts[1].EndDate);
            Assert.False(splitter.Overlaps(At(1, 10, 30, 0), At(1, 11, 0, 0)));
            Assert.True(splitter.Overlaps(At(1, 9, 0, 0), At(1, 12, 0, 0, 900)));
        }

        [Fact]
        public void EndOfDaySelectionIsSplitByWholeDays()
        {
            var filter = new DateRangeFilter();
            filter.SelectDates(new[] { At(1, 9, 0, 0), At(15, 18, 0, 0) });

            var parts = filter.Split(new DateRange(At(5, 13, 0, 0), At(10, 8, 0, 0))).ToList();

            Assert.Equal(new DateTime(2024, 3, 11), parts[0].StartDate);
            Assert.Equal(new DateTime(2024, 3, 15), parts[0].EndDate);
            Assert.Equal(new DateTime(2024, 3, 1), parts[1].StartDate);
            Assert.Equal(new DateTime(2024, 3, 4), parts[1].EndDate);
        }

        [Fact]
        public void RangeWithoutRealDatesCoversNothingOfASetSelection()
        {
            var filter = new DateRangeFilter();
            Assert.True(filter.Overlaps(new DateRange(DateTime.MinValue, DateTime.MaxValue)));

            filter.SelectDates(new[] { At(1, 0, 0, 0), At(2, 0, 0, 0) });
            var unset = new DateRange(DateTime.MinValue, DateTime.MaxValue);

            Assert.False(filter.Overlaps(unset));
            var whole = Assert.Single(filter.Split(unset));
            Assert.Equal(At(1, 0, 0, 0), whole.StartDate);
            Assert.Equal(At(2, 0, 0, 0), whole.EndDate);
        }

        [Fact]
        public void TradingWindowsOverlapWhenIdenticalOrEnclosingButNotWhenTouching()
        {
            var session = new TradingWindow(DayOfWeek.Monday, TimeSpan.FromHours(10), DayOfWeek.Monday, TimeSpan.FromHours(12));

            Assert.True(session.Overlaps(new TradingWindow(DayOfWeek.Monday, TimeSpan.FromHours(10), DayOfWeek.Monday, TimeSpan.FromHours(12))));
            Assert.True(session.Overlaps(new TradingWindow(DayOfWeek.Monday, TimeSpan.FromHours(9), DayOfWeek.Tuesday, TimeSpan.FromHours(12))));
            Assert.False(session.Overlaps(new TradingWindow(DayOfWeek.Monday, TimeSpan.FromHours(12), DayOfWeek.Monday, TimeSpan.FromHours(14))));
        }
    }
}
