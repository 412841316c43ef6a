/*
 * Reads and writes a currency's name, code, culture name and display precision as XML child
 * elements, mapping them onto a wrapped CurrencyObject. The object is either supplied by the
 * caller or created on a new unit of work from the holder's session. WriteXml emits a version
 * attribute followed by the four child elements. ReadXml accepts those children in any order and
 * throws on any other element name.
 */
using PortfolioManager.DatabaseModel;
using System;
using System.Xml;

public sealed class CurrencySetting : ObjectXmlSerializer {

    public static Version SchemaVersion = new Version(1, 0);

    public CurrencySetting(UserDataHolder uow) : base(uow) {
        // Builds a fresh currency on a new unit of work taken from the holder's session, so
        // reading XML fills a new object.
        CurrencyObject = new PortfolioManager.DatabaseModel.CurrencyObject(uow.GetSession().CreateUnitOfWork());
    }
    public CurrencySetting(UserDataHolder uow, PortfolioManager.DatabaseModel.CurrencyObject currencyObject) : base(uow) {
        CurrencyObject = currencyObject;
    }
    public PortfolioManager.DatabaseModel.CurrencyObject CurrencyObject { get; }
    public override void ReadXml(XmlReader reader) {
        reader.MoveToContent();
        // An empty element such as <X/> has no children, so Skip moves past it and CurrencyObject
        // keeps its current values.
        if (!reader.IsEmptyElement) {
            // The version is checked while the reader still sits on the start tag, where its
            // attributes can be read.
            ReadVersion(reader, SchemaVersion);
            reader.ReadStartElement();
            // Each case consumes its whole element and advances the reader; a repeated element
            // simply overwrites the earlier value.
            while (reader.IsStartElement()) {
                switch (reader.Name) {
                    case nameof(PortfolioManager.DatabaseModel.CurrencyObject.Name):
                        CurrencyObject.Name = reader.ReadElementContentAsString();
                        break;
                    case nameof(PortfolioManager.DatabaseModel.CurrencyObject.Code):
                        CurrencyObject.Code = reader.ReadElementContentAsString();
                        break;
                    case nameof(PortfolioManager.DatabaseModel.CurrencyObject.CultureName):
                        CurrencyObject.CultureName = reader.ReadElementContentAsString();
                        break;
                    case nameof(PortfolioManager.DatabaseModel.CurrencyObject.DisplayPrecision):
                        // Throws if the element text is not an integer.
                        CurrencyObject.DisplayPrecision = reader.ReadElementContentAsInt();
                        break;
                    default:
                        throw XmlHelper.CreateSyntaxError(reader);
                }
            }
            reader.ReadEndElement();
        } else {
            reader.Skip();
        }
    }
    public override void WriteXml(XmlWriter writer) {
        // The attribute must be written before any child element, since attributes belong to the
        // still-open start tag.
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());
        writer.WriteElementString(nameof(CurrencyObject.Name), CurrencyObject.Name);
        writer.WriteElementString(nameof(CurrencyObject.Code), CurrencyObject.Code);
        writer.WriteElementString(nameof(CurrencyObject.CultureName), CurrencyObject.CultureName);
        // WriteValue gives invariant integer text, e.g. 2 becomes
        // <DisplayPrecision>2</DisplayPrecision>, which ReadElementContentAsInt reads back.
        writer.WriteStartElement(nameof(CurrencyObject.DisplayPrecision));
        writer.WriteValue(CurrencyObject.DisplayPrecision);
        writer.WriteEndElement();
    }

}
