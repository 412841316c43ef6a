/*
 * Holds a TickerParameterObject and reads or writes its Name and Description as XML, with a schema
 * version attribute on output. Reading passes the version to ObjectXmlSerializer.ReadVersion, then
 * takes child elements in any order until the end tag.
 */
using PortfolioManager.DatabaseModel.Formula;
using System;
using System.Xml;

public sealed class TickerParameterSettings : FormulaParameterBase {
    private readonly TickerParameterObject _tickerCalculationParams;

    public TickerParameterSettings(UserDataHolder userDataHolder) : base(userDataHolder) {
        // With no object supplied, a new one is built on a fresh unit of work from the user's
        // session.
        _tickerCalculationParams = new TickerParameterObject(userDataHolder.GetSession().CreateUnitOfWork());
    }
    public TickerParameterSettings(UserDataHolder userDataHolder, TickerParameterObject tickerParameterObject) : base(userDataHolder) {
        _tickerCalculationParams = tickerParameterObject;
    }
    public static Version SchemaVersion = new Version(1, 0);

    public TickerParameterObject TickerParameterObject { get { return _tickerCalculationParams; } }
    public override ParameterBaseObject ParameterBaseObject { get { return TickerParameterObject; } }

    public override void ReadXml(XmlReader reader) {
        reader.MoveToContent();
        // An empty element has no children, so it is skipped whole and the object keeps its
        // current values.
        if (!reader.IsEmptyElement) {
            ObjectXmlSerializer.ReadVersion(reader, SchemaVersion);

            reader.ReadStartElement();

            // A repeated Name or Description overwrites the earlier value.
            while (reader.IsStartElement()) {
                switch (reader.Name) {
                    case "Name":
                        TickerParameterObject.Name = reader.ReadElementContentAsString();
                        break;

                    case "Description":
                        TickerParameterObject.Description = reader.ReadElementContentAsString();
                        break;

                    default:
                        // Any other child element stops reading with a syntax error.
                        throw XmlHelper.CreateSyntaxError(reader);
                }
            }
            reader.ReadEndElement();
        }
        else {
            reader.Skip();
        }
    }
    public override void WriteXml(XmlWriter writer) {
        // Version goes out as an attribute, which ReadXml hands to ReadVersion.
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());

        writer.WriteElementString("Name", TickerParameterObject.Name);
        writer.WriteElementString("Description", TickerParameterObject.Description);
    }
}
