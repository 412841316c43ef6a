using System.IO;
using System.Linq;
using System.Xml;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Tests.Persistence;
using Xunit;

namespace PortfolioManager.Tests.Formula
{
    /// <summary>
    /// A formula as the brokerage, instrument and grid exports write it (ObjectXmlSerializer.WriteFormula)
    /// and their imports read it back; the brokerage and instrument exports read back whole.
    /// </summary>
    public class FormulaXmlTests
    {
        /// <summary>
        /// The program's data session over the test database's unit of work.
        /// </summary>
        private sealed class TestSession : PersistenceContextBase
        {
            public TestSession(UnitOfWork unitOfWork) : base(unitOfWork)
            {
            }

            public override bool HasChanges() => false;

            public override void Refresh()
            {
            }
        }

        [Fact]
        public void ExportedFormulaReadsBackWithItsParametersAndIncludes()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var holder = new UserDataHolder(null, new TestSession(unitOfWork), false);
            var formula = new FormulaObject(unitOfWork) { Name = "Fee", Description = "Rate with a minimum", DomainKey = 3, Code = "Math.max(Price * Rate, Minimum)" };
            formula.ParameterBaseObjects.Add(new DoubleParameterObject(unitOfWork) { Name = "Rate", DefaultValue = 0.01, MinValue = 0, MaxValue = 1 });
            formula.ParameterBaseObjects.Add(new IntegerParameterObject(unitOfWork) { Name = "Minimum", DefaultValue = 10, MinValue = 0, MaxValue = 100 });
            formula.IncludeObjects.Add(new IncludeObject(unitOfWork) { Name = "helpers", Order = 0, Code = "function half(x) { return x / 2; }" });

            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Formula");
                new FormulaXmlSerializer(holder, formula).WriteXml(writer);
                writer.WriteEndElement();
            }
            var serializer = new FormulaXmlSerializer(holder);
            using (var reader = XmlReader.Create(new StringReader(text.ToString())))
            {
                reader.MoveToContent();
                serializer.ReadXml(reader);
            }

            FormulaObject copy = serializer.FormulaObject;
            Assert.NotSame(formula, copy);
            Assert.Equal(("Fee", "Math.max(Price * Rate, Minimum)", 3), (copy.Name, copy.Code, copy.DomainKey));
            Assert.Equal(new[] { "Rate", "Minimum" }, copy.ParameterBaseObjects.Select(p => p.Name));
            Assert.Equal(0.01, Assert.IsType<DoubleParameterObject>(copy.ParameterBaseObjects[0]).DefaultValue);
            Assert.Equal(100, Assert.IsType<IntegerParameterObject>(copy.ParameterBaseObjects[1]).MaxValue);
            Assert.Equal("function half(x) { return x / 2; }", copy.IncludeObjects.Single().Code);
        }

        [Fact]
        public void ExportedBrokerageFormulaImportsBack()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var holder = new UserDataHolder(null, new TestSession(unitOfWork), false);
            var brokerage = new BrokerageFormulaObject(unitOfWork) { Name = "Broker", Description = "Flat fee" };
            brokerage.TradeExpenseFormulaObjects.Add(new TradeExpenseFormulaObject(unitOfWork) { Name = "Commission", Order = 1, IsEnabled = true, FormulaObject = new FormulaObject(unitOfWork) { Name = "Fee", Code = "9.95" } });

            string xml = BrokerageFormulaXml.SerializeBrokerageFormula(holder, brokerage);
            var serializer = new BrokerageFormulaSerializer(holder);
            using (var reader = new XmlTextReader(xml, XmlNodeType.Element, null))
            {
                serializer.ReadXml(reader);
            }

            BrokerageFormulaObject copy = serializer.BrokerageFormulaObject;
            Assert.NotSame(brokerage, copy);
            Assert.Equal(("Broker", "Flat fee"), (copy.Name, copy.Description));
            TradeExpenseFormulaObject expense = copy.TradeExpenseFormulaObjects.Single();
            Assert.Equal(("Commission", 1, true, "9.95"), (expense.Name, expense.Order, expense.IsEnabled, expense.FormulaObject.Code));
        }

        [Fact]
        public void ExportedInstrumentFormulaImportsBack()
        {
            using var database = new FirebirdDatabase();
            using var unitOfWork = database.NewUnitOfWork();
            var holder = new UserDataHolder(null, new TestSession(unitOfWork), false);
            var instrument = new InstrumentFormulaObject(unitOfWork) { Name = "Futures", Description = "Margin", InstrumentType = InstrumentType.Futures };
            instrument.OutputFieldFormulaObjects.Add(new OutputFieldFormulaObject(unitOfWork) { Name = "Margin", Category = "Risk", Order = 2, IsEnabled = true, FormulaObject = new FormulaObject(unitOfWork) { Name = "Half", Code = "Price / 2" } });

            string xml = FormulaSerializer.ToInstrumentFormulaXmlBulk(holder, instrument);
            var serializer = new InstrumentFormulaXml(holder);
            using (var reader = new XmlTextReader(xml, XmlNodeType.Element, null))
            {
                serializer.ReadXml(reader);
            }

            InstrumentFormulaObject copy = serializer.InstrumentFormulaObject;
            Assert.NotSame(instrument, copy);
            Assert.Equal(("Futures", "Margin", InstrumentType.Futures), (copy.Name, copy.Description, copy.InstrumentType));
            OutputFieldFormulaObject field = copy.OutputFieldFormulaObjects.Single();
            Assert.Equal(("Margin", "Risk", 2, "Price / 2"), (field.Name, field.Category, field.Order, field.FormulaObject.Code));
        }
    }
}
