/*
 * Holds a trade-group-union formula parameter backed by a TradeGroupUnionParameterObject, and
 * moves its Name and Description to and from XML. WriteXml emits a version attribute and then the
 * two elements, and ReadXml reads that shape back with the children in either order.
 */
using System;
using System.Xml;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupUnionParameter : FormulaParameterBase {
	private readonly TradeGroupUnionParameterObject _parameterObject;
	////////////////////////////////////////////////////////////////////////////////////////////
	public TradeGroupUnionParameter( UserDataHolder userData) : base( userData) {
		// Creates a new parameter object in a fresh unit of work from userData's session, while
		// the other constructor wraps an object the caller already has.
		_parameterObject = new TradeGroupUnionParameterObject( userData.GetSession().CreateUnitOfWork());
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	public TradeGroupUnionParameter( UserDataHolder userData, TradeGroupUnionParameterObject parameterObject) : base( userData) {
		_parameterObject = parameterObject;
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	public static Version SchemaVersion = new Version( 1, 0);
	////////////////////////////////////////////////////////////////////////////////////////////
	public TradeGroupUnionParameterObject TradeGroupUnionParameterObject { get { return _parameterObject; } }
	////////////////////////////////////////////////////////////////////////////////////////////
	public override ParameterBaseObject ParameterBaseObject { get { return TradeGroupUnionParameterObject; } }
	////////////////////////////////////////////////////////////////////////////////////////////
	public override void ReadXml( XmlReader reader) {
		reader.MoveToContent();
		// An empty element is skipped, which leaves Name and Description unchanged.
		if ( !reader.IsEmptyElement) {
			// deserialize this element's attributes
			ObjectXmlSerializer.ReadVersion( reader, SchemaVersion);
			// read this element's contents
			reader.ReadStartElement();
			// Reads child elements until the end tag. A repeated element overwrites the earlier
			// value, and any other element name throws a syntax error.
			while ( reader.IsStartElement()) {
				var name = reader.Name;
				if ( name == ResourceStrings.Lookup( -467430428)) {
					TradeGroupUnionParameterObject.Name = reader.ReadElementContentAsString();
				} else if ( name == ResourceStrings.Lookup( -467417051)) {
					TradeGroupUnionParameterObject.Description = reader.ReadElementContentAsString();
				} else {
					throw XmlHelper.CreateSyntaxError( reader);
				}
			}
			reader.ReadEndElement();
		} else {
			reader.Skip();
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	public override void WriteXml( XmlWriter writer) {
		// The attribute is written before the child elements because an XmlWriter cannot add
		// attributes after element content. The element names are the same lookups that ReadXml
		// compares against.
		writer.WriteAttributeString( ResourceStrings.Lookup( -467404714), SchemaVersion.ToString());
		
		writer.WriteElementString( ResourceStrings.Lookup( -467430428), TradeGroupUnionParameterObject.Name);
		writer.WriteElementString( ResourceStrings.Lookup( -467417051), TradeGroupUnionParameterObject.Description);
	}
	////////////////////////////////////////////////////////////////////////////////////////////
}
