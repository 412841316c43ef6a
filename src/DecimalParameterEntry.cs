/*
 * Formula parameter holding a decimal value with a name, description, default, minimum and
 * maximum, which it reads from and writes to XML. ReadXml passes the reader and SchemaVersion to
 * ObjectXmlSerializer.ReadVersion before reading the child elements. WriteXml writes SchemaVersion
 * as an attribute and then the five values as elements in a fixed order.
 */
using System;
using System.Xml;

using PortfolioManager.DatabaseModel.Formula;

public sealed class DecimalParameterEntry : FormulaParameterBase
{
    private readonly DecimalParameterObject decimalParameterObject;

    /// <summary>
    /// This version is written as an attribute by WriteXml, and reading hands it to ReadVersion.
    /// </summary>
    public static Version SchemaVersion = new Version(1, 0);
    /// <summary>
    /// A new entry creates its own DecimalParameterObject in a fresh unit of work from the session,
    /// whereas the other constructor wraps an object it is given.
    /// </summary>
    public DecimalParameterEntry(UserDataHolder userDataHolder) : base(userDataHolder)
    {
        decimalParameterObject = new DecimalParameterObject(userDataHolder.GetSession().CreateUnitOfWork());
    }
    public DecimalParameterEntry(UserDataHolder userDataHolder, DecimalParameterObject copyObject) : base(userDataHolder)
    {
        decimalParameterObject = copyObject;
    }

    public DecimalParameterObject DecimalParameterObject
    {
        get { return decimalParameterObject; }
    }
    public override ParameterBaseObject ParameterBaseObject
    {
        get { return DecimalParameterObject; }
    }

    public override void ReadXml(System.Xml.XmlReader reader)
    {
        reader.MoveToContent();
        // An empty element such as <X/> has no children and no end tag, so it is skipped whole and
        // the object keeps its current values.
        if (!reader.IsEmptyElement)
        {
            ObjectXmlSerializer.ReadVersion(reader, SchemaVersion);
            reader.ReadStartElement();
            // Child elements may come in any order, and each known name sets one property. Any
            // other element name throws the syntax error built by XmlHelper.
            while (reader.IsStartElement())
            {
                switch (reader.Name)
                {
                    case "Name":
                        DecimalParameterObject.Name = reader.ReadElementContentAsString();
                        break;
                    case "Description":
                        DecimalParameterObject.Description = reader.ReadElementContentAsString();
                        break;
                    case "DefaultValue":
                        DecimalParameterObject.DefaultValue = reader.ReadElementContentAsDecimal();
                        break;
                    case "MinValue":
                        DecimalParameterObject.MinValue = reader.ReadElementContentAsDecimal();
                        break;
                    case "MaxValue":
                        DecimalParameterObject.MaxValue = reader.ReadElementContentAsDecimal();
                        break;
                    default:
                        throw XmlHelper.CreateSyntaxError(reader);
                }
            }
            // Consumes the wrapper's end tag, leaving the reader positioned after this entry.
            reader.ReadEndElement();
        }
        else
        {
            reader.Skip();
        }
    }

    public override void WriteXml(XmlWriter writer)
    {
        // Attributes must precede child content, so the version attribute goes first. The writer
        // must already be inside the wrapping start element.
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());
        writer.WriteElementString("Name", DecimalParameterObject.Name);
        writer.WriteElementString("Description", DecimalParameterObject.Description);
        // WriteValue writes the decimal in XML's culture-invariant form, which
        // ReadElementContentAsDecimal parses back.
        writer.WriteStartElement("DefaultValue");
        writer.WriteValue(DecimalParameterObject.DefaultValue);
        writer.WriteEndElement();
        writer.WriteStartElement("MinValue");
        writer.WriteValue(DecimalParameterObject.MinValue);
        writer.WriteEndElement();
        writer.WriteStartElement("MaxValue");
        writer.WriteValue(DecimalParameterObject.MaxValue);
        writer.WriteEndElement();
    }

}
