using System;
using System.Xml;

/// <summary>
/// Reads and writes a brokerage formula as XML, with a format version attribute and nested trade
/// expense formulas.
/// </summary>
public sealed class BrokerageFormulaSerializer : ObjectXmlSerializer
{
    #region Fields

    public static Version FormatVersion = new Version(1, 0);
    private readonly PortfolioManager.DatabaseModel.BrokerageFormulaObject brokerageFormulaObject;

    #endregion

    #region Constructors

    public BrokerageFormulaSerializer(UserDataHolder userData)
        : base(userData)
    {
        brokerageFormulaObject = new PortfolioManager.DatabaseModel.BrokerageFormulaObject(userData.GetSession().CreateUnitOfWork());
    }

    public BrokerageFormulaSerializer(UserDataHolder userData, PortfolioManager.DatabaseModel.BrokerageFormulaObject brokerageFormulaObject)
        : base(userData)
    {
        this.brokerageFormulaObject = brokerageFormulaObject;
    }

    #endregion

    #region Properties

    public PortfolioManager.DatabaseModel.BrokerageFormulaObject BrokerageFormulaObject => brokerageFormulaObject;

    #endregion

    #region Methods

    /// <summary>
    /// The version attribute must be read before ReadStartElement moves past the element's
    /// attributes. Any unknown child element is a syntax error; an empty element is skipped and
    /// leaves the object unchanged.
    /// </summary>
    public override void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();

        if (!reader.IsEmptyElement)
        {
            ReadVersion(reader, FormatVersion);

            reader.ReadStartElement();

            while (reader.IsStartElement())
            {
                string name = reader.Name;

                if (name == ResourceStrings.Lookup(-467430428))
                {
                    BrokerageFormulaObject.Name = reader.ReadElementContentAsString();
                }
                else if (name == ResourceStrings.Lookup(-467417051))
                {
                    BrokerageFormulaObject.Description = reader.ReadElementContentAsString();
                }
                else if (name == ResourceStrings.Lookup(-467415068))
                {
                    HandleTradeExpenseFormulaObjects(reader);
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
            reader.Skip();
        }
    }

    /// <summary>
    /// Only child elements with the item name are read; reading stops at the first other element,
    /// and ReadEndElement then expects the container's end tag. Items are appended to the existing
    /// collection, not replacing it.
    /// </summary>
    private void HandleTradeExpenseFormulaObjects(XmlReader reader)
    {
        if (!reader.IsEmptyElement)
        {
            reader.ReadStartElement();

            while (reader.IsStartElement(ResourceStrings.Lookup(-467418096)))
            {
                var tradeExpenseFormulaObjectData = new TradeExpenseFormulaSerializer(GetContext());

                tradeExpenseFormulaObjectData.ReadXml(reader);

                BrokerageFormulaObject.TradeExpenseFormulaObjects.Add(tradeExpenseFormulaObjectData.TradeExpenseFormulaObject);
            }

            reader.ReadEndElement();
        }
        else
        {
            reader.Skip();
        }
    }

    /// <summary>
    /// The attribute must be written first, while the writer is still on the caller's open element;
    /// element order matches what ReadXml accepts.
    /// </summary>
    public override void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), FormatVersion.ToString());

        writer.WriteElementString(ResourceStrings.Lookup(-467430428), BrokerageFormulaObject.Name);
        writer.WriteElementString(ResourceStrings.Lookup(-467417051), BrokerageFormulaObject.Description);

        HandleTradeExpenseFormulaObjects(writer);
    }

    private void HandleTradeExpenseFormulaObjects(XmlWriter writer)
    {
        writer.WriteStartElement(ResourceStrings.Lookup(-467415068));

        foreach (PortfolioManager.DatabaseModel.TradeExpenseFormulaObject item in BrokerageFormulaObject.TradeExpenseFormulaObjects)
        {
            var tradeExpenseFormulaObjectData = new TradeExpenseFormulaSerializer(GetContext(), item);

            // Each item gets its own wrapper element here, and ReadXml on the nested serializer is
            // expected to consume that wrapper when reading.
            writer.WriteStartElement(ResourceStrings.Lookup(-467418096));

            tradeExpenseFormulaObjectData.WriteXml(writer);

            writer.WriteEndElement();
        }

        writer.WriteEndElement();
    }

    #endregion
}
