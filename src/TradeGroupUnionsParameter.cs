/*
 * Formula parameter backed by a TradeGroupUnionsParameterObject and serialized to XML as a version
 * attribute plus Name and Description child elements. WriteXml and ReadXml mirror each other. The
 * writer emits the attribute before the elements, and the reader checks the version while still
 * positioned on the start element, then fills the object's properties in place.
 */
using System;
using System.Linq;
using System.Xml;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupUnionsParameter : FormulaParameterBase
{
	private readonly TradeGroupUnionsParameterObject _tradeGroupUnionsParameterObject;

	/// <summary>
	/// Without a supplied object, this constructor starts a new one in a fresh unit of work taken
	/// from the holder's session.
	/// </summary>
	public TradeGroupUnionsParameter(UserDataHolder userDataHolder) : base(userDataHolder)
	{
		this._tradeGroupUnionsParameterObject = new TradeGroupUnionsParameterObject(userDataHolder.GetSession().CreateUnitOfWork());
	}

    public TradeGroupUnionsParameter(UserDataHolder userDataHolder, TradeGroupUnionsParameterObject parameterBaseObject) : base(userDataHolder)
    {
        this._tradeGroupUnionsParameterObject = parameterBaseObject;
    }

	public static Version XmlVersion = new Version(1, 0);

    public TradeGroupUnionsParameterObject TradeGroupUnionsParameterObject => this._tradeGroupUnionsParameterObject;

    public override ParameterBaseObject ParameterBaseObject => TradeGroupUnionsParameterObject;

    public override void ReadXml(XmlReader reader)
	{
		reader.MoveToContent();
	    // An empty element has no children to read, so it is consumed and the object keeps its
	    // current Name and Description.
	    if (reader.IsEmptyElement)
	    {
            reader.Skip();
            return;
        }

        ObjectXmlSerializer.ReadVersion(reader, XmlVersion);
        reader.ReadStartElement();
        // Name and Description may appear in either order, and a repeated element overwrites the
        // earlier value; any other child element raises a syntax error.
        while (reader.IsStartElement())
        {
            switch (reader.Name)
            {
                    case "Name":
                        TradeGroupUnionsParameterObject.Name = reader.ReadElementContentAsString();
                        break;
                    case "Description":
                        TradeGroupUnionsParameterObject.Description = reader.ReadElementContentAsString();
                        break;
                    default:
                        throw XmlHelper.CreateSyntaxError(reader);
            }
        }

        reader.ReadEndElement();
    }

	public override void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), XmlVersion.ToString());
		writer.WriteElementString("Name", TradeGroupUnionsParameterObject.Name);
		writer.WriteElementString("Description", TradeGroupUnionsParameterObject.Description);
	}
}
