using System;
using System.Xml;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// The XML form of the parameter kinds that had none (integer, bool, date, currency, watch list),
/// written as the other parameter serializers write theirs (DoubleParameterNode, AccountParameterItem):
/// a version attribute, the name and description, then the kind's own default and range elements
/// under the same element names.
/// </summary>
public abstract class ParameterXmlForm<T> : FormulaParameterBase where T : ParameterBaseObject
{
    public static Version SchemaVersion = new Version(1, 0);

    protected static readonly string DefaultValueElement = ResourceStrings.Lookup(-467417464);
    protected static readonly string MinValueElement = ResourceStrings.Lookup(-467417549);
    protected static readonly string MaxValueElement = ResourceStrings.Lookup(-467417568);
    private static readonly string NameElement = ResourceStrings.Lookup(-467430428);
    private static readonly string DescriptionElement = ResourceStrings.Lookup(-467417051);
    private static readonly string VersionAttribute = ResourceStrings.Lookup(-467404714);

    private readonly T parameter;

    protected ParameterXmlForm(UserDataHolder userDataHolder, T parameter)
        : base(userDataHolder)
    {
        this.parameter = parameter;
    }

    public T Parameter => parameter;

    public override ParameterBaseObject ParameterBaseObject => parameter;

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
            string elementName = reader.Name;
            if (elementName == NameElement)
            {
                parameter.Name = reader.ReadElementContentAsString();
            }
            else if (elementName == DescriptionElement)
            {
                parameter.Description = reader.ReadElementContentAsString();
            }
            else if (!ReadOwnElement(reader, elementName))
            {
                throw XmlHelper.CreateSyntaxError(reader);
            }
        }
        reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString(VersionAttribute, SchemaVersion.ToString());
        writer.WriteElementString(NameElement, parameter.Name);
        writer.WriteElementString(DescriptionElement, parameter.Description);
        WriteOwnElements(writer);
    }

    /// <summary>
    /// Reads an element of the kind's own (the reader stands on it); false when the element is
    /// not one of them.
    /// </summary>
    protected virtual bool ReadOwnElement(XmlReader reader, string elementName) => false;

    protected virtual void WriteOwnElements(XmlWriter writer)
    {
    }

    protected static void WriteValueElement(XmlWriter writer, string elementName, object value)
    {
        writer.WriteStartElement(elementName);
        writer.WriteValue(value);
        writer.WriteEndElement();
    }
}

public sealed class IntegerParameterXml : ParameterXmlForm<IntegerParameterObject>
{
    public IntegerParameterXml(UserDataHolder userDataHolder)
        : this(userDataHolder, new IntegerParameterObject(userDataHolder.GetSession().GetUnitOfWork()))
    {
    }

    public IntegerParameterXml(UserDataHolder userDataHolder, IntegerParameterObject parameter)
        : base(userDataHolder, parameter)
    {
    }

    protected override bool ReadOwnElement(XmlReader reader, string elementName)
    {
        if (elementName == DefaultValueElement)
        {
            Parameter.DefaultValue = reader.ReadElementContentAsInt();
        }
        else if (elementName == MinValueElement)
        {
            Parameter.MinValue = reader.ReadElementContentAsInt();
        }
        else if (elementName == MaxValueElement)
        {
            Parameter.MaxValue = reader.ReadElementContentAsInt();
        }
        else
        {
            return false;
        }
        return true;
    }

    protected override void WriteOwnElements(XmlWriter writer)
    {
        WriteValueElement(writer, DefaultValueElement, Parameter.DefaultValue);
        WriteValueElement(writer, MinValueElement, Parameter.MinValue);
        WriteValueElement(writer, MaxValueElement, Parameter.MaxValue);
    }
}

public sealed class BoolParameterXml : ParameterXmlForm<BoolParameterObject>
{
    public BoolParameterXml(UserDataHolder userDataHolder)
        : this(userDataHolder, new BoolParameterObject(userDataHolder.GetSession().GetUnitOfWork()))
    {
    }

    public BoolParameterXml(UserDataHolder userDataHolder, BoolParameterObject parameter)
        : base(userDataHolder, parameter)
    {
    }

    protected override bool ReadOwnElement(XmlReader reader, string elementName)
    {
        if (elementName != DefaultValueElement)
        {
            return false;
        }
        Parameter.DefaultValue = reader.ReadElementContentAsBoolean();
        return true;
    }

    protected override void WriteOwnElements(XmlWriter writer)
    {
        WriteValueElement(writer, DefaultValueElement, Parameter.DefaultValue);
    }
}

public sealed class DateTimeParameterXml : ParameterXmlForm<DateTimeParameterObject>
{
    public DateTimeParameterXml(UserDataHolder userDataHolder)
        : this(userDataHolder, new DateTimeParameterObject(userDataHolder.GetSession().GetUnitOfWork()))
    {
    }

    public DateTimeParameterXml(UserDataHolder userDataHolder, DateTimeParameterObject parameter)
        : base(userDataHolder, parameter)
    {
    }

    protected override bool ReadOwnElement(XmlReader reader, string elementName)
    {
        if (elementName != DefaultValueElement)
        {
            return false;
        }
        Parameter.DefaultValue = reader.ReadElementContentAsDateTime();
        return true;
    }

    protected override void WriteOwnElements(XmlWriter writer)
    {
        WriteValueElement(writer, DefaultValueElement, Parameter.DefaultValue);
    }
}

public sealed class CurrencyParameterXml : ParameterXmlForm<CurrencyParameterObject>
{
    public CurrencyParameterXml(UserDataHolder userDataHolder)
        : this(userDataHolder, new CurrencyParameterObject(userDataHolder.GetSession().GetUnitOfWork()))
    {
    }

    public CurrencyParameterXml(UserDataHolder userDataHolder, CurrencyParameterObject parameter)
        : base(userDataHolder, parameter)
    {
    }
}

public sealed class WatchListParameterXml : ParameterXmlForm<WatchListParameterObject>
{
    public WatchListParameterXml(UserDataHolder userDataHolder)
        : this(userDataHolder, new WatchListParameterObject(userDataHolder.GetSession().GetUnitOfWork()))
    {
    }

    public WatchListParameterXml(UserDataHolder userDataHolder, WatchListParameterObject parameter)
        : base(userDataHolder, parameter)
    {
    }
}
