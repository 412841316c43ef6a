using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Tests.Persistence;
using PortfolioManager.Validation.Validator.DatabaseModel;
using Xunit;

namespace PortfolioManager.Tests.Import
{
    /// <summary>
    /// CSV templates and custom grids written to XML by the program's exporters and read back by
    /// their serializers into another session.
    /// </summary>
    public class TemplateAndGridXmlTests
    {
        private sealed class TestSession : PersistenceContextBase
        {
            public TestSession(UnitOfWork unitOfWork) : base(unitOfWork) { }
            public override bool HasChanges() => false;
            public override void Refresh() => CreateUnitOfWork().CommitChanges();
        }

        private static UserDataHolder Holder(FirebirdDatabase db) => new UserDataHolder(null, new TestSession(db.NewUnitOfWork()), false);

        private static XmlReader Reader(string xml) => new XmlTextReader(xml, XmlNodeType.Element, null) { DtdProcessing = DtdProcessing.Prohibit };

        [Fact]
        public void ATemplateSavedToXmlIsLoadedBackEqual()
        {
            using (var db = new FirebirdDatabase())
            {
                UserDataHolder source = Holder(db);
                var template = new CsvDataTemplateObject(source.GetSession().CreateUnitOfWork())
                {
                    Name = "Broker", Description = "d", NumberOfLinesToSkip = 2, HasHeaderRecord = true,
                    Delimiter = ";", Quote = '\'', AllowComments = true, Comment = '#'
                };
                template.CsvDataColumnObjects.Add(new CsvDataColumnObject(template.UnitOfWork)
                {
                    UseColumnName = true, ColumnName = "Code", ColumnIndex = 1, FieldType = FieldType.Symbol,
                    PreprocessingType = PreprocessingType.Preprocess, PreprocessingCode = "x.Trim()"
                });

                string xml = CsvTemplateIO.ExportCsvTemplate(source, template);

                var serializer = new CsvDataTemplateSerializer(Holder(db));
                serializer.ReadXml(Reader(xml));
                CsvDataTemplateObject read = serializer.CsvDataTemplateObject;
                Assert.Equal(("Broker", "d", 2, true, ";", '\'', true, '#'),
                    (read.Name, read.Description, read.NumberOfLinesToSkip, read.HasHeaderRecord, read.Delimiter, read.Quote, read.AllowComments, read.Comment));
                CsvDataColumnObject column = Assert.Single(read.CsvDataColumnObjects);
                Assert.Equal((true, "Code", 1, FieldType.Symbol, PreprocessingType.Preprocess, "x.Trim()"),
                    (column.UseColumnName, column.ColumnName, column.ColumnIndex, column.FieldType, column.PreprocessingType, column.PreprocessingCode));
            }
        }

        [Fact]
        public void ACustomGridExportedIsImportedWithItsColumnsAndFormulas()
        {
            using (var db = new FirebirdDatabase())
            {
                UserDataHolder source = Holder(db);
                UnitOfWork uow = source.GetSession().CreateUnitOfWork();
                var grid = new CustomGridObject(uow) { Name = "Yield", CustomGridTargetType = CustomGridTargetType.TrustDistribution };
                var formula = new FormulaObject(uow) { Name = "YieldFormula", DomainKey = 3, Code = "return 1;" };
                formula.IncludeObjects.Add(new IncludeObject(uow) { Name = "Lib", Order = 1, Code = "//lib" });
                grid.CustomGridColumnObjects.Add(new CustomGridColumnObject(uow)
                {
                    Name = "Yield %", Order = 2, IsEnabled = false, ColumnFormatType = ColumnFormatType.Decimal, FormulaObject = formula
                });

                string xml = CustomGridXml.ExportToXml(source, grid);

                var serializer = new CustomGridObjectXmlSerializer(Holder(db));
                serializer.ReadXml(Reader(xml));
                CustomGridObject read = serializer.CustomGridObject;
                Assert.Equal(("Yield", CustomGridTargetType.TrustDistribution), (read.Name, read.CustomGridTargetType));
                CustomGridColumnObject column = Assert.Single(read.CustomGridColumnObjects);
                Assert.Equal(("Yield %", 2, false, ColumnFormatType.Decimal), (column.Name, column.Order, column.IsEnabled, column.ColumnFormatType));
                Assert.Equal(("YieldFormula", 3, "return 1;"), (column.FormulaObject.Name, column.FormulaObject.DomainKey, column.FormulaObject.Code));
                Assert.Equal("//lib", Assert.Single(column.FormulaObject.IncludeObjects).Code);
            }
        }
    }
}
