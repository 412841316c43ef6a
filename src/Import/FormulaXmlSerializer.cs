using System;
using System.Xml;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Reads and writes one formula (name, description, domain, code and its includes) as the content
/// of an element the caller opens; ObjectXmlSerializer.ReadFormula/WriteFormula use it for the
/// formulas of grid columns, expenses and templates.
/// </summary>
public sealed class FormulaXmlSerializer : ObjectXmlSerializer
{
    public static Version SchemaVersion = new Version(1, 0);

    /// <summary>
    /// Reads into a new formula made in the holder's unit of work.
    /// </summary>
    public FormulaXmlSerializer(UserDataHolder holder) : base(holder)
    {
        FormulaObject = new FormulaObject(holder.GetSession().CreateUnitOfWork());
    }

    public FormulaXmlSerializer(UserDataHolder holder, FormulaObject formulaObject) : base(holder)
    {
        FormulaObject = formulaObject;
    }

    public FormulaObject FormulaObject { get; }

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
                case nameof(FormulaObject.Name):
                    FormulaObject.Name = reader.ReadElementContentAsString();
                    break;
                case nameof(FormulaObject.Description):
                    FormulaObject.Description = reader.ReadElementContentAsString();
                    break;
                case nameof(FormulaObject.DomainKey):
                    FormulaObject.DomainKey = reader.ReadElementContentAsInt();
                    break;
                case nameof(FormulaObject.Code):
                    FormulaObject.Code = reader.ReadElementContentAsString();
                    break;
                case nameof(FormulaObject.IncludeObjects):
                    ReadIncludes(reader);
                    break;
                default:
                    throw XmlHelper.CreateSyntaxError(reader);
            }
        }

        reader.ReadEndElement();
    }

    private void ReadIncludes(XmlReader reader)
    {
        if (reader.IsEmptyElement)
        {
            reader.Skip();
            return;
        }

        reader.ReadStartElement();
        while (reader.IsStartElement(nameof(IncludeObject)))
        {
            var includeSerializer = new IncludeObjectXmlSerializer(GetContext());
            includeSerializer.ReadXml(reader);
            FormulaObject.IncludeObjects.Add(includeSerializer.IncludeObject);
        }

        reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());
        writer.WriteElementString(nameof(FormulaObject.Name), FormulaObject.Name);
        writer.WriteElementString(nameof(FormulaObject.Description), FormulaObject.Description);
        writer.WriteStartElement(nameof(FormulaObject.DomainKey));
        writer.WriteValue(FormulaObject.DomainKey);
        writer.WriteEndElement();
        writer.WriteElementString(nameof(FormulaObject.Code), FormulaObject.Code);

        writer.WriteStartElement(nameof(FormulaObject.IncludeObjects));
        foreach (IncludeObject include in FormulaObject.IncludeObjects)
        {
            writer.WriteStartElement(nameof(IncludeObject));
            new IncludeObjectXmlSerializer(GetContext(), include).WriteXml(writer);
            writer.WriteEndElement();
        }

        writer.WriteEndElement();
    }
}
