using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo;
using DevExpress.Xpo.DB.Exceptions;
using PortfolioManager.DatabaseModel;
using Xunit;

namespace PortfolioManager.Tests.Persistence
{
    /// <summary>
    /// The XPO stand-in on an embedded Firebird file. EvaluationDataObject is the program's persistent class
    /// that builds today (its table and column names come from [Persistent]); the association pair below
    /// derives from the program's LightModelObjectBase because no model class with an association builds yet.
    /// </summary>
    public class UnitOfWorkPersistenceTests
    {
        public class Portfolio : LightModelObjectBase
        {
            private string name;

            public Portfolio(UnitOfWork unitOfWork) : base(unitOfWork)
            {
            }

            [Size(64)]
            public string Name
            {
                get => name;
                set => SetPropertyValue(nameof(Name), ref name, value);
            }

            [Association("Portfolio-Positions"), Aggregated]
            public IList<Position> Positions => GetList<Position>();

            [Association("Portfolios-Watchers")]
            public XPCollection<Watcher> Watchers => GetCollection<Watcher>();

            [PersistentAlias("Positions[Quantity > 0].Sum(Quantity)")]
            public decimal Held => Convert.ToDecimal(new ExpressionEvaluator(ClassInfo.GetEvaluatorContextDescriptor(),
                CriteriaOperator.Parse("Positions[Quantity > 0].Sum(Quantity)")).Evaluate(this));
        }

        public class Position : LightModelObjectBase
        {
            private Portfolio portfolio;
            private decimal quantity;

            public Position(UnitOfWork unitOfWork) : base(unitOfWork)
            {
            }

            [Association("Portfolio-Positions")]
            public Portfolio Portfolio
            {
                get => portfolio;
                set => SetPropertyValue(nameof(Portfolio), ref portfolio, value);
            }

            [DbType("decimal(18, 6)")]
            public decimal Quantity
            {
                get => quantity;
                set => SetPropertyValue(nameof(Quantity), ref quantity, value);
            }
        }

        /// <summary>The other end of a many-to-many association (like TradeGroupObject and OpenTradeBaseObject).</summary>
        public class Watcher : LightModelObjectBase
        {
            public Watcher(UnitOfWork unitOfWork) : base(unitOfWork)
            {
            }

            [Association("Portfolios-Watchers")]
            public XPCollection<Portfolio> Portfolios => GetCollection<Portfolio>();
        }

        [Fact]
        public void SavedObjectIsReadBackFoundByCriteriaAndQueryAndGoneAfterDelete()
        {
            using var database = new FirebirdDatabase();
            long oid;
            using (var unitOfWork = database.NewUnitOfWork())
            {
                var data = new EvaluationDataObject(unitOfWork) { EvaluationId = "trial-1", Data = new byte[] { 1, 2, 3 } };
                Assert.Equal(-1, data.Oid);
                unitOfWork.CommitChanges();
                oid = data.Oid;
            }
            Assert.True(oid > 0);

            using (var unitOfWork = database.NewUnitOfWork())
            {
                var read = unitOfWork.GetObjectByKey<EvaluationDataObject>(oid);
                Assert.Equal(new byte[] { 1, 2, 3 }, read.Data);
                Assert.Same(read, unitOfWork.FindObject<EvaluationDataObject>(CriteriaOperator.Parse("EvaluationId = ?", "trial-1")));
                Assert.Same(read, new XPQuery<EvaluationDataObject>(unitOfWork).Single(e => e.EvaluationId == "trial-1"));
                read.Delete();
                unitOfWork.CommitChanges();
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                Assert.Empty(new XPQuery<EvaluationDataObject>(unitOfWork));
                // Deferred deletion keeps the row, marked by GCRecord.
                Assert.True(unitOfWork.GetObjectByKey<EvaluationDataObject>(oid).IsDeleted);
            }
        }

        [Fact]
        public void AssociationIsFilledReloadedEvaluatedAndDeletedWithItsOwner()
        {
            using var database = new FirebirdDatabase(typeof(Portfolio), typeof(Position));
            long oid;
            using (var unitOfWork = database.NewUnitOfWork())
            {
                var portfolio = new Portfolio(unitOfWork) { Name = "Growth" };
                portfolio.Positions.Add(new Position(unitOfWork) { Quantity = 1.5m });
                new Position(unitOfWork) { Portfolio = portfolio, Quantity = -2m };
                Assert.Equal(2, portfolio.Positions.Count);
                unitOfWork.CommitChanges();
                oid = portfolio.Oid;
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                var portfolio = unitOfWork.GetObjectByKey<Portfolio>(oid);
                Assert.Equal(new[] { 1.5m, -2m }, portfolio.Positions.Select(p => p.Quantity).OrderByDescending(q => q));
                Assert.Equal(1.5m, portfolio.Held);
                var moved = portfolio.Positions.First(p => p.Quantity < 0);
                moved.Portfolio = new Portfolio(unitOfWork) { Name = "Income" };
                Assert.Single(portfolio.Positions);
                portfolio.Delete();
                unitOfWork.CommitChanges();
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                // The aggregated position went with its portfolio; the moved one stayed with the new owner.
                var left = new XPQuery<Position>(unitOfWork).ToList();
                Assert.Equal("Income", Assert.Single(left).Portfolio.Name);
                // A position without a portfolio does not break a query that reads through the reference.
                new Position(unitOfWork) { Quantity = 7m };
                unitOfWork.CommitChanges();
                var query = new XPQuery<Position>(unitOfWork);
                Assert.Equal(1, query.Count(p => p.Portfolio.Name.ToUpper() == "INCOME"));
                Assert.Equal(7m, query.Where(p => p.Portfolio == null).Select(p => p.Quantity).Single());
            }
        }

        [Fact]
        public void CommitOfARowChangedByAnotherSessionThrowsLockingException()
        {
            using var database = new FirebirdDatabase();
            var first = database.NewUnitOfWork();
            var data = new EvaluationDataObject(first) { EvaluationId = "a" };
            first.CommitChanges();
            var second = database.NewUnitOfWork();
            second.GetObjectByKey<EvaluationDataObject>(data.Oid).EvaluationId = "b";
            second.CommitChanges();

            data.EvaluationId = "c";
            Assert.Throws<LockingException>(() => first.CommitChanges());
        }

        [Fact]
        public void NestedUnitOfWorkWritesIntoItsParentOnlyAndRollbackDropsIt()
        {
            using var database = new FirebirdDatabase(typeof(Portfolio), typeof(Position));
            using var unitOfWork = database.NewUnitOfWork();
            var portfolio = new Portfolio(unitOfWork) { Name = "Growth" };
            unitOfWork.CommitChanges();

            var nested = unitOfWork.BeginNestedUnitOfWork();
            var copy = nested.GetNestedObject(portfolio);
            copy.Name = "Renamed";
            new Position(nested) { Portfolio = copy, Quantity = 3m };
            Assert.Equal("Growth", portfolio.Name);
            nested.CommitChanges();
            Assert.Equal("Renamed", portfolio.Name);
            Assert.Equal(3m, portfolio.Held);

            unitOfWork.RollbackTransaction();
            Assert.Equal("Growth", portfolio.Name);
            Assert.Empty(portfolio.Positions);
            Assert.Empty(new XPQuery<Position>(database.NewUnitOfWork()));
        }
    
        [Fact]
        public void ManyToManyLinksAreStoredFromEitherEndAndDroppedWithADeletedObject()
        {
            using var database = new FirebirdDatabase(typeof(Portfolio), typeof(Position), typeof(Watcher));
            long watcherOid;
            using (var unitOfWork = database.NewUnitOfWork())
            {
                var watcher = new Watcher(unitOfWork);
                watcher.Portfolios.Add(new Portfolio(unitOfWork) { Name = "A" });
                new Portfolio(unitOfWork) { Name = "B" }.Watchers.Add(watcher);
                unitOfWork.CommitChanges();
                watcherOid = watcher.Oid;
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                var watcher = unitOfWork.GetObjectByKey<Watcher>(watcherOid);
                Assert.Equal(new[] { "A", "B" }, watcher.Portfolios.Select(p => p.Name).OrderBy(n => n));
                Assert.Same(watcher, Assert.Single(watcher.Portfolios.First().Watchers));
                watcher.Portfolios.First(p => p.Name == "A").Delete();
                unitOfWork.CommitChanges();
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                Assert.Equal("B", Assert.Single(unitOfWork.GetObjectByKey<Watcher>(watcherOid).Portfolios).Name);
            }
        }
    }
}
