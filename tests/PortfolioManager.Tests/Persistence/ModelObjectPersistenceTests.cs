using System;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using Xunit;

namespace PortfolioManager.Tests.Persistence
{
    /// <summary>
    /// The program's own model classes on ModelObjectBase, saved and read back through UnitOfWork on
    /// an embedded Firebird file: a CSV import template with its columns (a one-to-many association).
    /// </summary>
    public class ModelObjectPersistenceTests
    {
        [Fact]
        public void TemplateWithColumnsSavesAndReloadsThroughUnitOfWork()
        {
            using var database = new FirebirdDatabase();
            long templateOid;
            using (var unitOfWork = database.NewUnitOfWork())
            {
                var template = new CsvDataTemplateObject(unitOfWork) { Name = "Broker export", NumberOfLinesToSkip = 1 };
                template.CsvDataColumnObjects.Add(new CsvDataColumnObject(unitOfWork) { ColumnIndex = 0, ColumnName = "Type", FieldType = FieldType.TransactionType });
                var price = new CsvDataColumnObject(unitOfWork) { ColumnIndex = 3, ColumnName = "Instrument", FieldType = FieldType.InstrumentType };
                price.CsvDataTemplateObject = template;
                Assert.Equal(template.CreatedAt, template.UpdatedAt);
                unitOfWork.CommitChanges();
                templateOid = template.Oid;
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                var template = unitOfWork.GetObjectByKey<CsvDataTemplateObject>(templateOid);
                Assert.Equal("Broker export", template.Name);
                Assert.Equal(1, template.NumberOfLinesToSkip);
                Assert.NotEqual(default, template.CreatedAt);
                Assert.Equal(new[] { "Type", "Instrument" }, template.CsvDataColumnObjects.OrderBy(c => c.ColumnIndex).Select(c => c.ColumnName));
                Assert.All(template.CsvDataColumnObjects, c => Assert.Same(template, c.CsvDataTemplateObject));
            }
        }

        [Fact]
        public void EditedAccountTransactionAmountIsSaved()
        {
            using var database = new FirebirdDatabase();
            long transactionOid;
            using (var unitOfWork = database.NewUnitOfWork())
            {
                var transaction = new AccountTransactionObject(unitOfWork) { Amount = 100m, Description = "Deposit" };
                unitOfWork.CommitChanges();
                transactionOid = transaction.Oid;
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                unitOfWork.GetObjectByKey<AccountTransactionObject>(transactionOid).Amount = 250m;
                unitOfWork.CommitChanges();
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                Assert.Equal(250m, unitOfWork.GetObjectByKey<AccountTransactionObject>(transactionOid).Amount);
            }
        }

        [Fact]
        public void DeletingTradingHoursTemplateKeepsItsMarkets()
        {
            using var database = new FirebirdDatabase();
            long templateOid, marketOid;
            using (var unitOfWork = database.NewUnitOfWork())
            {
                var template = new MarketTradingHoursTemplateObject(unitOfWork) { Name = "Exchange hours", TimeZoneID = "UTC" };
                var market = new MarketObject(unitOfWork) { Name = "ASX", MarketTradingHoursTemplateObject = template };
                unitOfWork.CommitChanges();
                templateOid = template.Oid;
                marketOid = market.Oid;
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                unitOfWork.Delete(unitOfWork.GetObjectByKey<MarketTradingHoursTemplateObject>(templateOid));
                unitOfWork.CommitChanges();
            }

            using (var unitOfWork = database.NewUnitOfWork())
            {
                var market = unitOfWork.GetObjectByKey<MarketObject>(marketOid);
                Assert.False(market.IsDeleted);
                Assert.Null(market.MarketTradingHoursTemplateObject);
            }
        }

        [Fact]
        public void TemplateCannotMapOneFieldTypeTwice()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var template = new CsvDataTemplateObject(unitOfWork) { Name = "Broker export" };
            template.CsvDataColumnObjects.Add(new CsvDataColumnObject(unitOfWork) { ColumnIndex = 0, FieldType = FieldType.TransactionType });
            template.CsvDataColumnObjects.Add(new CsvDataColumnObject(unitOfWork) { ColumnIndex = 1, FieldType = FieldType.TransactionType });

            Assert.ThrowsAny<Exception>(() => unitOfWork.CommitChanges());
        }
    }
}
