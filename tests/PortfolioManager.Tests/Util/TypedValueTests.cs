using System;
using Xunit;

namespace PortfolioManager.Tests.Util
{
    public class TypedValueTests
    {
        [Fact]
        public void CreatePicksTheHolderOfTheTypeAndCombineConvertsBetweenHolders()
        {
            var shortValue = TypedValue.Create((short)-2, null);
            var intValue = TypedValue.Create(0, typeof(int));

            intValue.Combine(shortValue);
            var uintValue = new UInt32Holder().Combine(shortValue);

            Assert.Equal(-2, (int)intValue.GetValue());
            // Integer conversions wrap instead of throwing.
            Assert.Equal(4294967294u, (uint)uintValue.GetValue());
        }

        [Fact]
        public void ObjectsKeepTheirRuntimeType()
        {
            var value = TypedValue.Create("text", typeof(object));

            Assert.Equal(typeof(string), value.GetValueType());
            Assert.Equal("text", new TextValue().Combine(value).GetValue());
        }

        [Fact]
        public void ADecimalHeldAsObjectCombinesIntoAnEnum()
        {
            var number = TypedValue.Create(2m, typeof(object));

            Assert.Equal(DayOfWeek.Tuesday, TypedValue.Create(DayOfWeek.Sunday, null).Combine(number).GetValue());
        }

        [Fact]
        public void TextDoesNotCombineIntoANumber()
        {
            var text = TypedValue.Create("1", null);

            Assert.Throws<ArgumentOutOfRangeException>(() => new ShortNumber().Combine(text));
        }
    }
}
