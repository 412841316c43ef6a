/*
 * Converts a trade expense formula object to and from XML. ReadXml fills in an existing formula
 * object rather than building a new one, and WriteXml emits that object's fields. The object comes
 * either from a new unit of work taken from the user's session or from the caller. WriteXml writes
 * only a version attribute and child elements, so the enclosing element is opened and closed
 * around it, as IXmlSerializable does.
 */
using System;
using System.ComponentModel;
using System.Linq;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Utility;
using System.Xml.Serialization;
using System.Xml;

/// <summary>
/// Reads and writes a trade expense formula as XML.
/// </summary>
public sealed class TradeExpenseFormulaSerializer : ObjectXmlSerializer
{
    /// <summary>
    /// Target of ReadXml and source of WriteXml; set once in a constructor and never replaced.
    /// </summary>
    private readonly TradeExpenseFormulaObject _traderExpenseFormulaObject;

    #region constructors

    /// <summary>
    /// Initializes the object.
    /// </summary>
    public TradeExpenseFormulaSerializer(UserDataHolder userDataHolder)
        : base(userDataHolder)
    {
        // Starts with a new object tied to a new unit of work from the session.
        this._traderExpenseFormulaObject = new TradeExpenseFormulaObject(userDataHolder.GetSession().CreateUnitOfWork());
    }

    /// <summary>
    /// Initializes the object.
    /// </summary>
    public TradeExpenseFormulaSerializer(UserDataHolder userDataHolder, TradeExpenseFormulaObject traderExpenseFormulaObject)
        : base(userDataHolder)
    {
        // Uses the caller's object, so ReadXml overwrites that instance's fields in place.
        this._traderExpenseFormulaObject = traderExpenseFormulaObject;
    }
    #endregion

    /// <summary>
    /// The version of the XML format.
    /// </summary>
    public static Version FormatVersion = new Version(1, 0);

    /// <summary>
    /// The serialized trade expense formula.
    /// </summary>
    public TradeExpenseFormulaObject TradeExpenseFormulaObject
    {
        get
        {
            return _traderExpenseFormulaObject;
        }
    }

    #region IXmlSerializable Members

    /// <summary>
    /// Method meeting the requirements of the IXmlSerializable interface.
    /// </summary>
    public override void ReadXml(XmlReader reader)
    {
        // Moves past whitespace, comments or a declaration to the formula's element, so the empty
        // and version checks look at the right node.
        reader.MoveToContent();

        // return if object is empty
        if (reader.IsEmptyElement)
        {
            // Skip steps past the empty element so the caller's reader stays in position; every
            // field keeps its current value.
            reader.Skip();
            return;
        }

        // verifies the version
        ObjectXmlSerializer.ReadVersion(reader, FormatVersion);
        // Consumes the wrapper's start tag so the loop below sees the child elements.
        reader.ReadStartElement();

        // Each case reads its element's content, which moves the reader past that element, so the
        // loop ends at the wrapper's end tag. Children may come in any order, a repeated element
        // overwrites the earlier value, and a missing one leaves its property unchanged.
        while (reader.IsStartElement())
        {
            string elementName = reader.Name;

            switch (elementName)
            {
                case XmlElementNames.Name:
                    {
                        this.TradeExpenseFormulaObject.Name = reader.ReadElementContentAsString();
                        break;
                    }
                case XmlElementNames.Description:
                    {
                        this.TradeExpenseFormulaObject.Description = reader.ReadElementContentAsString();
                        break;
                    }
                case XmlElementNames.Order:
                    {
                        this.TradeExpenseFormulaObject.Order = reader.ReadElementContentAsInt();
                        break;
                    }
                // When the content can't be read as a TradeExpenseType, the property keeps its
                // value.
                case XmlElementNames.AccountChargeType:
                    {
                        TradeExpenseType sender;
                        if (XmlHelper.TryReadEnumContent(reader, out sender))
                            this.TradeExpenseFormulaObject.TradeExpenseType = sender;
                        break;
                    }
                case XmlElementNames.IsCurrencyDifferent:
                    {
                        this.TradeExpenseFormulaObject.IsCurrencyDifferent = reader.ReadElementContentAsBoolean();
                        break;
                    }
                // Written only when IsCurrencyDifferent was true; without this element
                // CurrencyObject stays as it was.
                case XmlElementNames.Currency:
                    {
                        this.TradeExpenseFormulaObject.CurrencyObject = ReadCurrency(reader);
                        break;
                    }
                case XmlElementNames.Formula:
                    {
                        TradeExpenseFormulaObject.FormulaObject = ReadFormula(reader);
                        break;
                    }
                case XmlElementNames.IsEnabled:
                    {
                        this.TradeExpenseFormulaObject.IsEnabled = reader.ReadElementContentAsBoolean();
                        break;
                    }
                default:
                    {
                        // An unknown element stops reading with an error rather than being
                        // skipped.
                        throw XmlHelper.CreateSyntaxError(reader);
                    }
            }
        }

        // Consumes the wrapper's end tag, leaving the reader after the whole formula.
        reader.ReadEndElement();
    }

    /// <summary>
    /// Method meeting the requirements of IXmlSerializable.
    /// </summary>
    public override void WriteXml(XmlWriter writer)
    {
        // write xml version
        writer.WriteAttributeString(XmlAttributeNames.Version, FormatVersion.ToString());

        // The version attribute has to come before any child element. The children follow in a
        // fixed order, though ReadXml accepts any order.
        writer.WriteElementString(XmlElementNames.Name, this.TradeExpenseFormulaObject.Name);
        writer.WriteElementString(XmlElementNames.Description, this.TradeExpenseFormulaObject.Description);
        writer.WriteStartElement(XmlElementNames.Order);
        // WriteValue emits the integer and booleans in XML schema form, which the typed
        // ReadElementContentAs calls read back.
        writer.WriteValue(this.TradeExpenseFormulaObject.Order);
        writer.WriteEndElement();
        writer.WriteElementString(XmlElementNames.AccountChargeType, this.TradeExpenseFormulaObject.TradeExpenseType.ToString());
        writer.WriteStartElement(XmlElementNames.IsCurrencyDifferent);
        writer.WriteValue(this.TradeExpenseFormulaObject.IsCurrencyDifferent);
        writer.WriteEndElement();

        if (this.TradeExpenseFormulaObject.IsCurrencyDifferent)
        {
            // only write, if is an seperated currency
            WriteCurrency(writer, XmlElementNames.Currency, this.TradeExpenseFormulaObject.CurrencyObject);
        }

        // The formula element is written after the optional currency and before IsEnabled.
        WriteFormula(writer, XmlElementNames.Formula, this.TradeExpenseFormulaObject.FormulaObject);

        writer.WriteStartElement(XmlElementNames.IsEnabled);
        writer.WriteValue(this.TradeExpenseFormulaObject.IsEnabled);
        writer.WriteEndElement();
    }
    #endregion
}
