using System;
using System.Xml;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Reads and writes one custom grid column (its name, description, order, shown flag, format and
/// value type and its formula) as the content of a CustomGridColumnObject element.
/// </summary>
public sealed class CustomGridColumnXmlSerializer : ObjectXmlSerializer
{
    public static Version FormatVersion = new Version(1, 0);

    /// <summary>
    /// Reads into a new column made in the holder's unit of work.
    /// </summary>
    public CustomGridColumnXmlSerializer(UserDataHolder userData) : base(userData)
    {
        CustomGridColumnObject = new CustomGridColumnObject(userData.GetSession().CreateUnitOfWork());
    }

    public CustomGridColumnXmlSerializer(UserDataHolder userData, CustomGridColumnObject column) : base(userData)
    {
        CustomGridColumnObject = column;
    }

    public CustomGridColumnObject CustomGridColumnObject { get; }

    public override void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        if (reader.IsEmptyElement)
        {
            reader.Skip();
            return;
        }

        ReadVersion(reader, FormatVersion);
        reader.ReadStartElement();
        while (reader.IsStartElement())
        {
            switch (reader.Name)
            {
                case nameof(CustomGridColumnObject.Name):
                    CustomGridColumnObject.Name = reader.ReadElementContentAsString();
                    break;
                case nameof(CustomGridColumnObject.Description):
                    CustomGridColumnObject.Description = reader.ReadElementContentAsString();
                    break;
                case nameof(CustomGridColumnObject.Order):
                    CustomGridColumnObject.Order = reader.ReadElementContentAsInt();
                    break;
                case nameof(CustomGridColumnObject.IsEnabled):
                    CustomGridColumnObject.IsEnabled = reader.ReadElementContentAsBoolean();
                    break;
                case nameof(CustomGridColumnObject.ColumnFormatType):
                    if (XmlHelper.TryReadEnumContent(reader, out ColumnFormatType formatType))
                    {
                        CustomGridColumnObject.ColumnFormatType = formatType;
                    }
                    break;
                case nameof(CustomGridColumnObject.ColumnValueType):
                    if (XmlHelper.TryReadEnumContent(reader, out ColumnValueType valueType))
                    {
                        CustomGridColumnObject.ColumnValueType = valueType;
                    }
                    break;
                case nameof(CustomGridColumnObject.FormulaObject):
                    CustomGridColumnObject.FormulaObject = ReadFormula(reader);
                    break;
                default:
                    throw XmlHelper.CreateSyntaxError(reader);
            }
        }

        reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), FormatVersion.ToString());
        writer.WriteElementString(nameof(CustomGridColumnObject.Name), CustomGridColumnObject.Name);
        writer.WriteElementString(nameof(CustomGridColumnObject.Description), CustomGridColumnObject.Description);
        writer.WriteStartElement(nameof(CustomGridColumnObject.Order));
        writer.WriteValue(CustomGridColumnObject.Order);
        writer.WriteEndElement();
        writer.WriteStartElement(nameof(CustomGridColumnObject.IsEnabled));
        writer.WriteValue(CustomGridColumnObject.IsEnabled);
        writer.WriteEndElement();
        writer.WriteElementString(nameof(CustomGridColumnObject.ColumnFormatType), CustomGridColumnObject.ColumnFormatType.ToString());
        writer.WriteElementString(nameof(CustomGridColumnObject.ColumnValueType), CustomGridColumnObject.ColumnValueType.ToString());
        if (CustomGridColumnObject.FormulaObject != null)
        {
            WriteFormula(writer, nameof(CustomGridColumnObject.FormulaObject), CustomGridColumnObject.FormulaObject);
        }
    }
}
