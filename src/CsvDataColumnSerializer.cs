/*
 * Reads and writes the settings of one CSV data column as XML, filling or reading the
 * CsvDataColumnObject held for the serializer's lifetime. ReadXml accepts child elements in any
 * order, sets the matching property and rejects unknown names. WriteXml emits a version attribute
 * and then all eight elements in a fixed order. The version it writes is the SchemaVersion that
 * ReadXml hands to ReadVersion.
 */
using System;
using System.Xml;
using PortfolioManager.DatabaseModel.ImportTransaction;

public sealed class CsvDataColumnSerializer : ObjectXmlSerializer
{
    private readonly CsvDataColumnObject csvDataColumnObject;

    public CsvDataColumnSerializer(UserDataHolder holder) : base(holder)
    {
        // With no object supplied, a new one is created on a fresh unit of work from the holder's
        // session.
        csvDataColumnObject = new CsvDataColumnObject(holder.GetSession().CreateUnitOfWork());
    }

    public CsvDataColumnSerializer(UserDataHolder holder, CsvDataColumnObject columnObject) : base(holder)
    {
        csvDataColumnObject = columnObject;
    }

    public static Version SchemaVersion = new Version(1, 0);

    public CsvDataColumnObject CsvDataColumnObject
    {
        get { return csvDataColumnObject; }
    }

    public override void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        // An empty element carries no settings, so it is skipped and the object keeps its current
        // values.
        if (reader.IsEmptyElement)
        {
            reader.Skip();
            return;
        }

        // The version attribute is read before ReadStartElement moves the reader past the
        // element's attributes.
        ObjectXmlSerializer.ReadVersion(reader, SchemaVersion);
        reader.ReadStartElement();
        // Each branch consumes its element and moves to the next one, so order does not matter and
        // a repeated element overwrites the earlier value.
        while (reader.IsStartElement())
        {
            string name = reader.Name;
            if (name == ResourceStrings.Lookup(-467519400))
            {
                CsvDataColumnObject.UseColumnName = reader.ReadElementContentAsBoolean();
            }
            else if (name == ResourceStrings.Lookup(-467519374))
            {
                CsvDataColumnObject.ColumnName = reader.ReadElementContentAsString();
            }
            else if (name == ResourceStrings.Lookup(-467519380))
            {
                CsvDataColumnObject.ColumnIndex = reader.ReadElementContentAsInt();
            }
            else if (name == ResourceStrings.Lookup(-467519469))
            {
                CsvDataColumnObject.ParameterValue = reader.ReadElementContentAsString();
            }
            else if (name == ResourceStrings.Lookup(-467519485))
            {
                FieldType fieldType;
                // If the content does not parse as a FieldType, the property is left unchanged.
                if (XmlHelper.TryReadEnumContent<FieldType>(reader, out fieldType))
                {
                    CsvDataColumnObject.FieldType = fieldType;
                }
            }
            else if (name == ResourceStrings.Lookup(-467519452))
            {
                PreprocessingType preprocessingType;
                if (XmlHelper.TryReadEnumContent<PreprocessingType>(reader, out preprocessingType))
                {
                    CsvDataColumnObject.PreprocessingType = preprocessingType;
                }
            }
            else if (name == ResourceStrings.Lookup(-467519020))
            {
                CsvDataColumnObject.NewColumnName = reader.ReadElementContentAsString();
            }
            else if (name == ResourceStrings.Lookup(-467519028))
            {
                CsvDataColumnObject.PreprocessingCode = reader.ReadElementContentAsString();
            }
            else
            {
                // Any unrecognized element name aborts the read with a syntax error built from the
                // reader's position.
                throw XmlHelper.CreateSyntaxError(reader);
            }
        }
        reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
        // The attribute goes on the element the caller has already opened, so it has to be written
        // before any child element.
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());
        writer.WriteStartElement(ResourceStrings.Lookup(-467519400));
        // WriteValue on a bool produces XML boolean text, which ReadElementContentAsBoolean reads
        // back.
        writer.WriteValue(CsvDataColumnObject.UseColumnName);
        writer.WriteEndElement();
        writer.WriteElementString(ResourceStrings.Lookup(-467519374), CsvDataColumnObject.ColumnName);
        writer.WriteStartElement(ResourceStrings.Lookup(-467519380));
        writer.WriteValue(CsvDataColumnObject.ColumnIndex);
        writer.WriteEndElement();
        writer.WriteElementString(ResourceStrings.Lookup(-467519469), CsvDataColumnObject.ParameterValue);
        writer.WriteElementString(ResourceStrings.Lookup(-467519485), CsvDataColumnObject.FieldType.ToString());
        writer.WriteElementString(ResourceStrings.Lookup(-467519452), CsvDataColumnObject.PreprocessingType.ToString());
        writer.WriteElementString(ResourceStrings.Lookup(-467519020), CsvDataColumnObject.NewColumnName);
        writer.WriteElementString(ResourceStrings.Lookup(-467519028), CsvDataColumnObject.PreprocessingCode);
    }
}
