/*
 * Reads and writes a trade-group parameter's Name and Description as XML child elements, with a
 * format version attribute on the enclosing element.
 */
using System;
using System.Linq;
using System.Xml;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupParameterSerializer : FormulaParameterBase
{
    public static Version FormatVersion = new Version(1, 0);

    public TradeGroupParameterSerializer(UserDataHolder s) : base(s)
    {
        // The session-only constructor starts with a fresh parameter object bound to a new unit of
        // work.
        TradeGroupParameterObject = new TradeGroupParameterObject(s.GetSession().CreateUnitOfWork());
    }

    public TradeGroupParameterSerializer(UserDataHolder session, TradeGroupParameterObject parameter) : base(session)
    {
        TradeGroupParameterObject = parameter;
    }

    public TradeGroupParameterObject TradeGroupParameterObject { get; }

    public override ParameterBaseObject ParameterBaseObject => TradeGroupParameterObject;

    public override void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        // An empty element leaves the parameter object unchanged.
        if (reader.IsEmptyElement)
        {
            reader.Skip();
            return;
        }

        // The version is read before ReadStartElement because it is an attribute of the start
        // element being consumed.
        ObjectXmlSerializer.ReadVersion(reader, FormatVersion);
        reader.ReadStartElement();
        // Children may come in any order. Any unrecognised element name aborts reading with a
        // syntax error.
        while (reader.IsStartElement())
        {
            var name = reader.Name;
            if (name == ResourceStrings.Lookup(-467430428))
                TradeGroupParameterObject.Name = reader.ReadElementContentAsString();
            else if (name == ResourceStrings.Lookup(-467417051))
                TradeGroupParameterObject.Description = reader.ReadElementContentAsString();
            else
                throw XmlHelper.CreateSyntaxError(reader);
        }
        reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
        // The version attribute must be written before any child element, while the start element
        // is still open.
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), FormatVersion.ToString());
        writer.WriteElementString(ResourceStrings.Lookup(-467430428), TradeGroupParameterObject.Name);
        writer.WriteElementString(ResourceStrings.Lookup(-467417051), TradeGroupParameterObject.Description);
    }
}
