using System;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Tests.Persistence;
using Xunit;

namespace PortfolioManager.Tests.Trades
{
    /// <summary>
    /// A ticker change as the ticker change page applies it to closed trades
    /// (ClosedTradesProvider.UpdateTickerForClosedTrades, on the default data layer).
    /// </summary>
    public class TickerChangeTests
    {
        [Fact]
        public void ClosedTradesFromTheDateOnMoveToTheNewTicker()
        {
            using var database = new FirebirdDatabase();
            long userOid, oldOid, newOid;
            using (var unitOfWork = database.NewUnitOfWork())
            {
                var user = new UserObject(unitOfWork);
                var oldTicker = new StockTickerObject(unitOfWork) { Symbol = "OLD" };
                var newTicker = new StockTickerObject(unitOfWork) { Symbol = "NEW" };
                foreach (var day in new[] { 1, 10, 20 })
                {
                    new CloseShareTradeObject(unitOfWork) { UserObject = user, TickerBaseObject = oldTicker, TransactionDateTime = new DateTime(2024, 3, day) };
                }
                unitOfWork.CommitChanges();
                (userOid, oldOid, newOid) = (user.Oid, oldTicker.Oid, newTicker.Oid);
            }

            XpoDefault.DataLayer = database.DataLayer;
            try
            {
                ClosedTradesProvider.UpdateTickerForClosedTrades(userOid, TickerKey.FromMessageData(new[] { oldOid.ToString() }),
                    TickerKey.FromMessageData(new[] { newOid.ToString() }), new DateTime(2024, 3, 10), false);
            }
            finally
            {
                XpoDefault.DataLayer = null;
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                var days = new XPQuery<CloseTradeBaseObject>(unitOfWork).ToList().OrderBy(t => t.TransactionDateTime)
                    .Select(t => (t.TransactionDateTime.Day, t.TickerBaseObject.Oid));
                Assert.Equal(new[] { (1, oldOid), (10, newOid), (20, newOid) }, days);
            }
        }
    }
}
