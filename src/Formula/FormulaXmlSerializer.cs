using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Reads and writes a formula as XML: a version attribute, then its name, description, domain,
/// code, its parameters (each written by its own parameter serializer, under an element named by
/// the parameter's type) and its includes. The serializers of brokerage, instrument, grid and
/// alert formulas call it through ObjectXmlSerializer.ReadFormula/WriteFormula.
/// </summary>
public sealed class FormulaXmlSerializer : ObjectXmlSerializer
{
    public static Version SchemaVersion = new Version(1, 0);

    // The name ObjectXmlSerializer.ReadVersion reads the version under.
    private static readonly string VersionAttribute = ResourceStrings.Lookup(-467404714);
    private const string NameElement = nameof(FormulaObject.Name);
    private const string DescriptionElement = nameof(FormulaObject.Description);
    private const string DomainKeyElement = nameof(FormulaObject.DomainKey);
    private const string CodeElement = nameof(FormulaObject.Code);
    private const string ParametersElement = "Parameters";
    private const string IncludesElement = "Includes";
    private const string IncludeElement = "Include";

    /// <summary>
    /// The parameter kinds that have an XML form: the element name, the parameter type, and the
    /// serializer that reads a new one or writes a given one.
    /// </summary>
    private static readonly ParameterForm[] ParameterForms =
    {
        new ParameterForm("StringParameter", typeof(StringParameterObject), h => new StringParameterItem(h), (h, p) => new StringParameterItem(h, (StringParameterObject)p)),
        new ParameterForm("DoubleParameter", typeof(DoubleParameterObject), h => new DoubleParameterNode(h), (h, p) => new DoubleParameterNode(h, (DoubleParameterObject)p)),
        new ParameterForm("DecimalParameter", typeof(DecimalParameterObject), h => new DecimalParameterEntry(h), (h, p) => new DecimalParameterEntry(h, (DecimalParameterObject)p)),
        new ParameterForm("AccountParameter", typeof(AccountParameterObject), h => new AccountParameterItem(h), (h, p) => new AccountParameterItem(h, (AccountParameterObject)p)),
        new ParameterForm("TickerParameter", typeof(TickerParameterObject), h => new TickerParameterSettings(h), (h, p) => new TickerParameterSettings(h, (TickerParameterObject)p)),
        new ParameterForm("TradeGroupParameter", typeof(TradeGroupParameterObject), h => new TradeGroupParameterSerializer(h), (h, p) => new TradeGroupParameterSerializer(h, (TradeGroupParameterObject)p)),
        new ParameterForm("TradeGroupUnionParameter", typeof(TradeGroupUnionParameterObject), h => new TradeGroupUnionParameter(h), (h, p) => new TradeGroupUnionParameter(h, (TradeGroupUnionParameterObject)p)),
        new ParameterForm("TradeGroupUnionsParameter", typeof(TradeGroupUnionsParameterObject), h => new TradeGroupUnionsParameter(h), (h, p) => new TradeGroupUnionsParameter(h, (TradeGroupUnionsParameterObject)p)),
        new ParameterForm("IntegerParameter", typeof(IntegerParameterObject), h => new IntegerParameterXml(h), (h, p) => new IntegerParameterXml(h, (IntegerParameterObject)p)),
        new ParameterForm("BoolParameter", typeof(BoolParameterObject), h => new BoolParameterXml(h), (h, p) => new BoolParameterXml(h, (BoolParameterObject)p)),
        new ParameterForm("DateTimeParameter", typeof(DateTimeParameterObject), h => new DateTimeParameterXml(h), (h, p) => new DateTimeParameterXml(h, (DateTimeParameterObject)p)),
        new ParameterForm("CurrencyParameter", typeof(CurrencyParameterObject), h => new CurrencyParameterXml(h), (h, p) => new CurrencyParameterXml(h, (CurrencyParameterObject)p)),
        new ParameterForm("WatchListParameter", typeof(WatchListParameterObject), h => new WatchListParameterXml(h), (h, p) => new WatchListParameterXml(h, (WatchListParameterObject)p)),
    };

    private readonly FormulaObject formulaObject;

    /// <summary>
    /// For reading: the formula is created in the session's unit of work, with its parameters
    /// and includes, and is saved when that unit of work commits.
    /// </summary>
    public FormulaXmlSerializer(UserDataHolder userDataHolder)
        : base(userDataHolder)
    {
        formulaObject = new FormulaObject(userDataHolder.GetSession().GetUnitOfWork());
    }

    /// <summary>
    /// For writing the given formula (or reading into it).
    /// </summary>
    public FormulaXmlSerializer(UserDataHolder userDataHolder, FormulaObject formulaObject)
        : base(userDataHolder)
    {
        this.formulaObject = formulaObject;
    }

    public FormulaObject FormulaObject => formulaObject;

    public override void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        if (reader.IsEmptyElement)
        {
            reader.Skip();
            return;
        }

        ReadVersion(reader, SchemaVersion);
        reader.ReadStartElement();
        while (reader.IsStartElement())
        {
            switch (reader.Name)
            {
                case NameElement:
                    formulaObject.Name = reader.ReadElementContentAsString();
                    break;
                case DescriptionElement:
                    formulaObject.Description = reader.ReadElementContentAsString();
                    break;
                case DomainKeyElement:
                    formulaObject.DomainKey = reader.ReadElementContentAsInt();
                    break;
                case CodeElement:
                    formulaObject.Code = reader.ReadElementContentAsString();
                    break;
                case ParametersElement:
                    ReadList(reader, ReadParameter);
                    break;
                case IncludesElement:
                    ReadList(reader, ReadInclude);
                    break;
                default:
                    throw XmlHelper.CreateSyntaxError(reader);
            }
        }
        reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString(VersionAttribute, SchemaVersion.ToString());
        writer.WriteElementString(NameElement, formulaObject.Name);
        writer.WriteElementString(DescriptionElement, formulaObject.Description);
        writer.WriteStartElement(DomainKeyElement);
        writer.WriteValue(formulaObject.DomainKey);
        writer.WriteEndElement();
        writer.WriteElementString(CodeElement, formulaObject.Code);

        writer.WriteStartElement(ParametersElement);
        foreach (ParameterBaseObject parameter in formulaObject.ParameterBaseObjects)
        {
            ParameterForm form = ParameterForms.FirstOrDefault(f => f.ParameterType == parameter.GetType());
            if (form == null)
            {
                // Better to refuse the export than to write a file that silently lacks a parameter.
                throw new NotSupportedException(string.Format("A parameter of type {0} has no XML form.", parameter.GetType().Name));
            }
            writer.WriteStartElement(form.ElementName);
            form.ForWriting(GetContext(), parameter).WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement(IncludesElement);
        foreach (IncludeObject include in formulaObject.IncludeObjects.OrderBy(i => i.Order))
        {
            writer.WriteStartElement(IncludeElement);
            new IncludeObjectXmlSerializer(GetContext(), include).WriteXml(writer);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Reads the children of a list element with the given reader of one child.
    /// </summary>
    private static void ReadList(XmlReader reader, Action<XmlReader> readItem)
    {
        if (reader.IsEmptyElement)
        {
            reader.Skip();
            return;
        }
        reader.ReadStartElement();
        while (reader.IsStartElement())
        {
            readItem(reader);
        }
        reader.ReadEndElement();
    }

    private void ReadParameter(XmlReader reader)
    {
        string elementName = reader.Name;
        ParameterForm form = ParameterForms.FirstOrDefault(f => f.ElementName == elementName);
        if (form == null)
        {
            throw XmlHelper.CreateSyntaxError(reader);
        }
        FormulaParameterBase serializer = form.ForReading(GetContext());
        serializer.ReadXml(reader);
        formulaObject.ParameterBaseObjects.Add(serializer.ParameterBaseObject);
    }

    private void ReadInclude(XmlReader reader)
    {
        if (reader.Name != IncludeElement)
        {
            throw XmlHelper.CreateSyntaxError(reader);
        }
        // The include is made in the formula's own unit of work so that both are saved together.
        IncludeObject include = new IncludeObject(formulaObject.UnitOfWork);
        new IncludeObjectXmlSerializer(GetContext(), include).ReadXml(reader);
        formulaObject.IncludeObjects.Add(include);
    }

    private sealed class ParameterForm
    {
        public ParameterForm(string elementName, Type parameterType, Func<UserDataHolder, FormulaParameterBase> forReading, Func<UserDataHolder, ParameterBaseObject, FormulaParameterBase> forWriting)
        {
            ElementName = elementName;
            ParameterType = parameterType;
            ForReading = forReading;
            ForWriting = forWriting;
        }

        public string ElementName { get; }

        public Type ParameterType { get; }

        public Func<UserDataHolder, FormulaParameterBase> ForReading { get; }

        public Func<UserDataHolder, ParameterBaseObject, FormulaParameterBase> ForWriting { get; }
    }
}
