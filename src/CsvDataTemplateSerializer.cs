/*
 * Converts a CsvDataTemplateObject to and from XML. WriteXml emits an attribute holding
 * FormatVersion, then one child element per template setting in a fixed order, then a wrapper
 * element with one CsvDataColumnObject element per column. ReadXml accepts those same children in
 * any order by matching element names and throws on any unknown name. Column elements are handed
 * to CsvDataColumnSerializer, which is built with this serializer's GetContext(). The Comment and
 * Quote characters travel as integer code points rather than as text.
 */
using System;
using System.Xml;
using PortfolioManager.DatabaseModel.ImportTransaction;

public sealed class CsvDataTemplateSerializer : ObjectXmlSerializer
{
    /// <summary>
    /// WriteXml writes this value as an attribute, and ReadXml passes it to ReadVersion to check
    /// what it reads.
    /// </summary>
    public static Version FormatVersion = new Version(1, 0);

    public CsvDataTemplateSerializer(UserDataHolder session) : base(session)
    {
        // With no template object supplied, a new one is created inside a fresh unit of work from
        // the session.
        CsvDataTemplateObject = new CsvDataTemplateObject(session.GetSession().CreateUnitOfWork());
    }

    public CsvDataTemplateSerializer(UserDataHolder session, CsvDataTemplateObject fileAction) : base(session)
    {
        CsvDataTemplateObject = fileAction;
    }

    public CsvDataTemplateObject CsvDataTemplateObject { get; }

    public override void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        // For an empty element such as <Template/>, the object keeps its current values and Skip
        // moves the reader past the element.
        if (!reader.IsEmptyElement)
        {
            // This runs before ReadStartElement because the element's attributes can only be read
            // while the reader is still positioned on the element itself.
            ReadVersion(reader, FormatVersion);
            reader.ReadStartElement();
            // Each case consumes its whole element, which moves the reader on to the next sibling.
            // The loop ends at the template's end tag.
            while (reader.IsStartElement())
            {
                var name = reader.Name;
                switch (name)
                {
                    case nameof(CsvDataTemplateObject.Name):
                        CsvDataTemplateObject.Name = reader.ReadElementContentAsString();
                        break;

                    case nameof(CsvDataTemplateObject.Description):
                        CsvDataTemplateObject.Description = reader.ReadElementContentAsString();
                        break;
                    
                    case nameof(CsvDataTemplateObject.NumberOfLinesToSkip):
                        CsvDataTemplateObject.NumberOfLinesToSkip = reader.ReadElementContentAsInt();
                        break;

                    case nameof(CsvDataTemplateObject.AllowComments):
                        CsvDataTemplateObject.AllowComments = reader.ReadElementContentAsBoolean();
                        break;

                    case nameof(CsvDataTemplateObject.Comment):
                        // The stored integer is turned back into a char, so 35 becomes '#'.
                        // Convert.ToChar throws for values outside 0 to 65535.
                        CsvDataTemplateObject.Comment = Convert.ToChar(reader.ReadElementContentAsInt());
                        break;

                    case nameof(CsvDataTemplateObject.HasHeaderRecord):
                        CsvDataTemplateObject.HasHeaderRecord = reader.ReadElementContentAsBoolean();
                        break;

                    case nameof(CsvDataTemplateObject.Delimiter):
                        CsvDataTemplateObject.Delimiter = reader.ReadElementContentAsString();
                        break;
                    
                    case nameof(CsvDataTemplateObject.Quote):
                        CsvDataTemplateObject.Quote = Convert.ToChar(reader.ReadElementContentAsInt());
                        break;

                    case nameof(CsvDataTemplateObject.IgnoreQuotes):
                        CsvDataTemplateObject.IgnoreQuotes = reader.ReadElementContentAsBoolean();
                        break;

                    // Columns read here are appended to the existing collection and do not replace
                    // it.
                    case nameof(CsvDataTemplateObject.CsvDataColumnObjects):
                        ReadXmlCsvDataColumnObjects(reader);
                        break;

                    default:
                        throw XmlHelper.CreateSyntaxError(reader);
                }
            }

            reader.ReadEndElement();
        }
        else
            reader.Skip();
    }

    private void ReadXmlCsvDataColumnObjects(XmlReader reader)
    {
        if (!reader.IsEmptyElement)
        {
            reader.ReadStartElement();
            // Reading continues only while the next element is named after CsvDataColumnObject.
            // Any other element stops the loop, and ReadEndElement then expects the wrapper's end
            // tag.
            while (reader.IsStartElement(typeof(CsvDataColumnObject).Name))
            {
                // Each column gets a fresh serializer, and the column object that its ReadXml
                // produces is added to the template.
                var xmlSerializer = new CsvDataColumnSerializer(GetContext());
                xmlSerializer.ReadXml(reader);
                CsvDataTemplateObject.CsvDataColumnObjects.Add(xmlSerializer.CsvDataColumnObject);
            }

            reader.ReadEndElement();
        }
        else
            reader.Skip();
    }


    /// <summary>
    /// The caller must already have opened the template element. The attribute has to be written
    /// first, because XmlWriter does not allow attributes after child content.
    /// </summary>
    public override void WriteXml(XmlWriter writer)
    {

        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), FormatVersion.ToString());

        writer.WriteElementString(nameof(CsvDataTemplateObject.Name), CsvDataTemplateObject.Name);
        writer.WriteElementString(nameof(CsvDataTemplateObject.Description), CsvDataTemplateObject.Description);

        writer.WriteStartElement(nameof(CsvDataTemplateObject.NumberOfLinesToSkip));
        writer.WriteValue(CsvDataTemplateObject.NumberOfLinesToSkip);
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CsvDataTemplateObject.AllowComments));
        writer.WriteValue(CsvDataTemplateObject.AllowComments);
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CsvDataTemplateObject.Comment));
        // The char is cast to int so it is saved as a code point, which is what ReadXml expects to
        // parse back.
        writer.WriteValue((int) CsvDataTemplateObject.Comment);
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CsvDataTemplateObject.HasHeaderRecord));
        writer.WriteValue(CsvDataTemplateObject.HasHeaderRecord);
        writer.WriteEndElement();

        // Delimiter is a string and is written as plain text, unlike Comment and Quote.
        writer.WriteElementString(nameof(CsvDataTemplateObject.Delimiter), CsvDataTemplateObject.Delimiter);

        writer.WriteStartElement(nameof(CsvDataTemplateObject.Quote));
        writer.WriteValue((int) CsvDataTemplateObject.Quote);
        writer.WriteEndElement();

        writer.WriteStartElement(nameof(CsvDataTemplateObject.IgnoreQuotes));
        writer.WriteValue(CsvDataTemplateObject.IgnoreQuotes);
        writer.WriteEndElement();

        WriteCsvDataColumnObjects(writer);
    }

    private void WriteCsvDataColumnObjects(XmlWriter writer)
    {
        
        // The wrapper is written even when there are no columns. XmlWriter then closes it as an
        // empty element, and ReadXmlCsvDataColumnObjects skips that case.
        writer.WriteStartElement(nameof(CsvDataTemplateObject.CsvDataColumnObjects));
        foreach (CsvDataColumnObject column in CsvDataTemplateObject.CsvDataColumnObjects)
        {
            var xmlSerializer = new CsvDataColumnSerializer(GetContext(), column);
            // The column serializer writes only the inner content, so this method supplies the
            // enclosing element whose name the reader loop tests for.
            writer.WriteStartElement(typeof(CsvDataColumnObject).Name);
            xmlSerializer.WriteXml(writer);
            writer.WriteEndElement();
        }

        writer.WriteEndElement();
    }
}
