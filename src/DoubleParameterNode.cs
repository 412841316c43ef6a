/*
 * Reads and writes a double-valued formula parameter as XML, stored on a DoubleParameterObject
 * held by the node. The format is a version attribute plus child elements that map to the Name,
 * Description, DefaultValue, MinValue and MaxValue properties. ParameterBaseObject exposes the
 * same object to the base class.
 */
using System;
using System.Xml;
using PortfolioManager.DatabaseModel.Formula;

public sealed class DoubleParameterNode : FormulaParameterBase
{
    private readonly DoubleParameterObject doubleParameterObject;

    public DoubleParameterNode(UserDataHolder userData) : base(userData)
    {
        // Builds a fresh parameter object inside a new unit of work obtained from the user's
        // session.
        doubleParameterObject = new DoubleParameterObject(userData.GetSession().CreateUnitOfWork());
    }

    public DoubleParameterNode(UserDataHolder userData, DoubleParameterObject doubleParameterObject) : base(userData)
    {
        this.doubleParameterObject = doubleParameterObject;
    }

    /// <summary>
    /// Written as an attribute by WriteXml and passed to ReadVersion when reading; as a static
    /// field it is shared by every instance.
    /// </summary>
    public static Version SchemaVersion = new Version(1, 0);

    public DoubleParameterObject DoubleParameterObject
    {
        get { return doubleParameterObject; }
    }

    public override ParameterBaseObject ParameterBaseObject
    {
        get { return DoubleParameterObject; }
    }

    public override void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        // An empty element has no children to read, so Skip moves the reader past it and no
        // property is changed.
        if (reader.IsEmptyElement)
        {
            reader.Skip();
            return;
        }

        // The version attribute has to be read while the reader is still on the element, before
        // ReadStartElement moves inside it.
        ObjectXmlSerializer.ReadVersion(reader, SchemaVersion);
        reader.ReadStartElement();
        // Children may come in any order and may repeat, a later one overwriting the earlier
        // value; any other element name raises a syntax error. Each ReadElementContentAs call
        // moves past its element, which is what advances the loop.
        while (reader.IsStartElement())
        {
            string elementName = reader.Name;
            if (elementName == ResourceStrings.Lookup(-467430428))
            {
                DoubleParameterObject.Name = reader.ReadElementContentAsString();
            }
            else if (elementName == ResourceStrings.Lookup(-467417051))
            {
                DoubleParameterObject.Description = reader.ReadElementContentAsString();
            }
            else if (elementName == ResourceStrings.Lookup(-467417464))
            {
                // Parsing follows XML number rules rather than the current culture, so a value
                // such as 1.5 reads the same under any locale.
                DoubleParameterObject.DefaultValue = reader.ReadElementContentAsDouble();
            }
            else if (elementName == ResourceStrings.Lookup(-467417549))
            {
                DoubleParameterObject.MinValue = reader.ReadElementContentAsDouble();
            }
            else if (elementName == ResourceStrings.Lookup(-467417568))
            {
                DoubleParameterObject.MaxValue = reader.ReadElementContentAsDouble();
            }
            else
            {
                throw XmlHelper.CreateSyntaxError(reader);
            }
        }
        reader.ReadEndElement();
    }

    /// <summary>
    /// The caller is expected to have opened the containing element, since the first call writes an
    /// attribute onto it; children follow in a fixed order that the reader accepts.
    /// </summary>
    public override void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());
        writer.WriteElementString(ResourceStrings.Lookup(-467430428), DoubleParameterObject.Name);
        writer.WriteElementString(ResourceStrings.Lookup(-467417051), DoubleParameterObject.Description);

        // WriteValue formats the double with XML rules, the counterpart of
        // ReadElementContentAsDouble.
        writer.WriteStartElement(ResourceStrings.Lookup(-467417464));
        writer.WriteValue(DoubleParameterObject.DefaultValue);
        writer.WriteEndElement();

        writer.WriteStartElement(ResourceStrings.Lookup(-467417549));
        writer.WriteValue(DoubleParameterObject.MinValue);
        writer.WriteEndElement();

        writer.WriteStartElement(ResourceStrings.Lookup(-467417568));
        writer.WriteValue(DoubleParameterObject.MaxValue);
        writer.WriteEndElement();
    }
}
