/*
 * Reads and writes the name, order and code of an include object as XML child elements, tagged
 * with a schema version attribute. WriteXml begins with an attribute, so the caller must already
 * have opened the enclosing element, while ReadXml consumes that element itself. Both methods take
 * the element names from the same ResourceStrings keys, which keeps the two directions matched.
 */
using System;

public sealed class IncludeObjectXmlSerializer : ObjectXmlSerializer
{
    private readonly PortfolioManager.DatabaseModel.Formula.IncludeObject includeObject;

    public IncludeObjectXmlSerializer(UserDataHolder userDataHolder)
        : base(userDataHolder)
    {
        // Without a supplied object, a new one is created on the unit of work that
        // CreateUnitOfWork returns for the holder's session.
        this.includeObject = new PortfolioManager.DatabaseModel.Formula.IncludeObject(userDataHolder.GetSession().CreateUnitOfWork());
    }

    public IncludeObjectXmlSerializer(UserDataHolder userDataHolder, PortfolioManager.DatabaseModel.Formula.IncludeObject includeObject)
        : base(userDataHolder)
    {
        this.includeObject = includeObject;
    }

    public static Version SchemaVersion = new Version(1, 0);

    public PortfolioManager.DatabaseModel.Formula.IncludeObject IncludeObject => this.includeObject;

    public override void ReadXml(System.Xml.XmlReader reader)
    {
        reader.MoveToContent();

        if (!reader.IsEmptyElement)
        {
            ReadVersion(reader, SchemaVersion);

            reader.ReadStartElement();
            // Children may come in any order; a repeated element overwrites the earlier value, and
            // any other element name raises a syntax error.
            while (reader.IsStartElement())
            {
                var element = reader.Name;
                if (element == ResourceStrings.Lookup(-467430428))
                {
                    this.IncludeObject.Name = reader.ReadElementContentAsString();
                }
                else if (element == ResourceStrings.Lookup(-467430495))
                {
                    this.IncludeObject.Order = reader.ReadElementContentAsInt();
                }
                else if (element == ResourceStrings.Lookup(-467418275))
                {
                    this.IncludeObject.Code = reader.ReadElementContentAsString();
                }
                else
                {
                    throw XmlHelper.CreateSyntaxError(reader);
                }
            }

            reader.ReadEndElement();
        }
        else
        {
            // An empty element is skipped and leaves the include object unchanged.
            reader.Skip();
        }
    }

    public override void WriteXml(System.Xml.XmlWriter writer)
    {
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());
        writer.WriteElementString(ResourceStrings.Lookup(-467430428), this.IncludeObject.Name);
        writer.WriteStartElement(ResourceStrings.Lookup(-467430495));
        // WriteValue writes the int in XML form, which ReadElementContentAsInt parses back when
        // reading.
        writer.WriteValue(this.IncludeObject.Order);
        writer.WriteEndElement();
        writer.WriteElementString(ResourceStrings.Lookup(-467418275), this.IncludeObject.Code);
    }
}
