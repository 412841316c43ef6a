using System;
using System.Collections;
using PortfolioManager.Collection.BindingList;
using Xunit;

namespace PortfolioManager.Tests.Foundation
{
    public class CustomBindingListBaseCollectionTests
    {
        [Fact]
        public void UntypedAccessAcceptsOnlyItemsOfTheListType()
        {
            IList list = new CustomBindingListBaseCollection<int>(new[] { 1, 2 });

            Assert.Equal(2, list.Add(3));
            Assert.Throws<ArgumentException>(() => list.Add("4"));
            Assert.Throws<ArgumentNullException>(() => list.Add(null));
            Assert.Throws<ArgumentOutOfRangeException>(() => list.Insert(-1, 0));
            Assert.Equal(new[] { 1, 2, 3 }, (CustomBindingListBaseCollection<int>)list);
        }

        [Fact]
        public void CopyToRejectsArraysThatCannotHoldTheItems()
        {
            ICollection list = new CustomBindingListBaseCollection<int>(new[] { 1, 2, 3 });

            Assert.Throws<ArgumentException>(() => list.CopyTo(new int[2, 2], 0));
            Assert.Throws<ArgumentException>(() => list.CopyTo(new int[4], 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => list.CopyTo(new int[4], -1));

            var target = new int[4];
            list.CopyTo(target, 1);
            Assert.Equal(new[] { 0, 1, 2, 3 }, target);
        }

        [Fact]
        public void RemovingTheLastOfTwoEqualItemsKeepsTheEarlierOneFindable()
        {
            var list = new CustomBindingListBaseCollection<string>(new[] { "EUR", "USD", "EUR" });

            list.RemoveAt(2);

            Assert.Equal(0, list.IndexOf("EUR"));
        }
    }
}
