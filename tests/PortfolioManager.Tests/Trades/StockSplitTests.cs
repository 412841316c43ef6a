using PortfolioManager.DatabaseModel;
using PortfolioManager.Tests.Persistence;
using Xunit;

namespace PortfolioManager.Tests.Trades
{
    /// <summary>
    /// A stock split as ApplyQuantityAdjustment records it: an adjustment lot after the bought lot,
    /// whose quantity and cost basis the allocator derives from the lot before it.
    /// </summary>
    public class StockSplitTests
    {
        [Fact]
        public void OneForTwoConsolidationHalvesTheQuantityRoundingDownAndDoublesTheCostBasis()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var bought = new OpenTradeQuantityObject(unitOfWork) { Order = 0, Quantity = 101, Price = 20m };
            var split = new OpenTradeQuantityAdjustmentObject(unitOfWork)
            {
                Order = 1,
                QuantityAdjustmentType = QuantityAdjustmentType.Percentage,
                QuantityAdjustmentPercentage = 0.5m,
                QuantityRoundingType = RoundingType.Down,
                CostBasisAdjustmentType = CostBasisAdjustmentType.Percentage,
                CostBasisAdjustmentPercentage = 2m
            };

            OpenTradeQuantityAllocator.AllocateQuantities(new OpenTradeQuantityObject[] { split, bought }, true);

            // 101 * 0.5 = 50.5: rounded down to 50, the half kept as the fraction.
            Assert.Equal(50m, split.Quantity);
            Assert.Equal(0.5m, split.FractionalQuantity);
            Assert.Equal(40m, split.Price);
        }

        [Fact]
        public void APlainLotAfterAPartSaleTakesOnlyTheUnsoldBalance()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var bought = new OpenTradeQuantityObject(unitOfWork) { Order = 0, Quantity = 100, Price = 20m };
            var sale = new CloseShareTradeObject(unitOfWork) { IsPending = false };
            new CloseTradeQuantityObject(unitOfWork) { OpenTradeQuantityObject = bought, CloseTradeBaseObject = sale, Quantity = 40 };
            var next = new OpenTradeQuantityObject(unitOfWork) { Order = 1 };

            OpenTradeQuantityAllocator.AllocateQuantities(new[] { next, bought }, false);

            // 40 of the 100 were sold from the first lot, so the next lot holds the other 60.
            Assert.Equal(60m, next.Quantity);
            Assert.Equal(40m, next.QuantitySoldPreviously);
        }
    }
}
