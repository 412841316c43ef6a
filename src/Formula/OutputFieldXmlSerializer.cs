using System;
using System.Xml;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Reads and writes one output field of an instrument formula (InstrumentFormulaXml): a version
/// attribute, its name, category, description, order, enabled flag and its formula.
/// </summary>
public sealed class OutputFieldXmlSerializer : ObjectXmlSerializer
{
    public static Version SchemaVersion = new Version(1, 0);

    private readonly OutputFieldFormulaObject outputFieldFormulaObject;

    /// <summary>
    /// For reading: the field is created in the session's unit of work.
    /// </summary>
    public OutputFieldXmlSerializer(UserDataHolder userDataHolder)
        : base(userDataHolder)
    {
        outputFieldFormulaObject = new OutputFieldFormulaObject(userDataHolder.GetSession().GetUnitOfWork());
    }

    public OutputFieldXmlSerializer(UserDataHolder userDataHolder, OutputFieldFormulaObject outputFieldFormulaObject)
        : base(userDataHolder)
    {
        this.outputFieldFormulaObject = outputFieldFormulaObject;
    }

    public OutputFieldFormulaObject OutputFieldFormulaObject => outputFieldFormulaObject;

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
                case nameof(OutputFieldFormulaObject.Name):
                    outputFieldFormulaObject.Name = reader.ReadElementContentAsString();
                    break;
                case nameof(OutputFieldFormulaObject.Category):
                    outputFieldFormulaObject.Category = reader.ReadElementContentAsString();
                    break;
                case nameof(OutputFieldFormulaObject.Description):
                    outputFieldFormulaObject.Description = reader.ReadElementContentAsString();
                    break;
                case nameof(OutputFieldFormulaObject.Order):
                    outputFieldFormulaObject.Order = reader.ReadElementContentAsInt();
                    break;
                case nameof(OutputFieldFormulaObject.IsEnabled):
                    outputFieldFormulaObject.IsEnabled = reader.ReadElementContentAsBoolean();
                    break;
                case nameof(OutputFieldFormulaObject.FormulaObject):
                    outputFieldFormulaObject.FormulaObject = ReadFormula(reader);
                    break;
                default:
                    throw XmlHelper.CreateSyntaxError(reader);
            }
        }
        reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
        // Under the name ObjectXmlSerializer.ReadVersion reads it.
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());
        writer.WriteElementString(nameof(OutputFieldFormulaObject.Name), outputFieldFormulaObject.Name);
        writer.WriteElementString(nameof(OutputFieldFormulaObject.Category), outputFieldFormulaObject.Category);
        writer.WriteElementString(nameof(OutputFieldFormulaObject.Description), outputFieldFormulaObject.Description);
        writer.WriteStartElement(nameof(OutputFieldFormulaObject.Order));
        writer.WriteValue(outputFieldFormulaObject.Order);
        writer.WriteEndElement();
        writer.WriteStartElement(nameof(OutputFieldFormulaObject.IsEnabled));
        writer.WriteValue(outputFieldFormulaObject.IsEnabled);
        writer.WriteEndElement();
        if (outputFieldFormulaObject.FormulaObject != null)
        {
            WriteFormula(writer, nameof(OutputFieldFormulaObject.FormulaObject), outputFieldFormulaObject.FormulaObject);
        }
    }
}
