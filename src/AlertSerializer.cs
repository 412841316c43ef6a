using System.Xml;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Reads and writes an AlertObject as XML for SerializationHelper's alert import and export: a
/// Version attribute checked against SchemaVersion, the alert's name, description and type, and
/// its condition and message formulas (each written by the formula serializer). IsActive is not
/// written: it is derived from the alert's users.
/// </summary>
public sealed class AlertSerializer : ObjectXmlSerializer
{
    public static System.Version SchemaVersion = new System.Version(1, 0);

    private readonly AlertObject _alertObject;

    /// <summary>
    /// For reading: a new alert is created in the holder's session and saved when that unit of
    /// work commits.
    /// </summary>
    public AlertSerializer(UserDataHolder uoc) : base(uoc)
    {
        _alertObject = new AlertObject(uoc.GetSession().CreateUnitOfWork());
    }

    /// <summary>
    /// For writing the given alert.
    /// </summary>
    public AlertSerializer(UserDataHolder uoc, AlertObject alert) : base(uoc)
    {
        _alertObject = alert;
    }

    public AlertObject AlertObject => _alertObject;

    public override void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();

        // An empty root element leaves the alert unchanged.
        if (reader.IsEmptyElement)
        {
            reader.Skip();
            return;
        }

        ReadVersion(reader, SchemaVersion);
        reader.ReadStartElement();

        // Child elements may come in any order; an unknown name ends the read with a syntax error.
        while (reader.IsStartElement())
        {
            switch (reader.Name)
            {
                case nameof(AlertObject.Name):
                    _alertObject.Name = reader.ReadElementContentAsString();
                    break;
                case nameof(AlertObject.Description):
                    _alertObject.Description = reader.ReadElementContentAsString();
                    break;
                case nameof(AlertObject.AlertType):
                    if (XmlHelper.TryReadEnumContent(reader, out AlertType alertType))
                    {
                        _alertObject.AlertType = alertType;
                    }
                    break;
                case nameof(AlertObject.ConditionFormulaObject):
                    _alertObject.ConditionFormulaObject = ReadFormula(reader);
                    break;
                case nameof(AlertObject.MessageFormulaObject):
                    _alertObject.MessageFormulaObject = ReadFormula(reader);
                    break;
                default:
                    throw XmlHelper.CreateSyntaxError(reader);
            }
        }

        reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
        // Attributes must be written before any child element; the name is the one ReadVersion reads.
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());

        writer.WriteElementString(nameof(AlertObject.Name), _alertObject.Name);
        writer.WriteElementString(nameof(AlertObject.Description), _alertObject.Description);
        writer.WriteElementString(nameof(AlertObject.AlertType), _alertObject.AlertType.ToString());

        // A missing formula is left out, and reading then keeps the new alert's default.
        if (_alertObject.ConditionFormulaObject != null)
        {
            WriteFormula(writer, nameof(AlertObject.ConditionFormulaObject), _alertObject.ConditionFormulaObject);
        }
        if (_alertObject.MessageFormulaObject != null)
        {
            WriteFormula(writer, nameof(AlertObject.MessageFormulaObject), _alertObject.MessageFormulaObject);
        }
    }
}
