/*
 * Serves as the base for objects that read and write themselves as XML. Subclasses implement
 * ReadXml and WriteXml and call the protected helpers, which hand formula and currency values to
 * FormulaXmlSerializer and CurrencySetting. Each helper is built with the same UserDataHolder that
 * was passed to the constructor. The write helpers wrap the nested output in a caller-named
 * element, while the read helpers let the nested reader consume from the current position.
 * ReadVersion checks a version attribute against a caller-given ceiling and reports failures as
 * XmlSyntaxException.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using System;
using System.Security;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

public abstract class ObjectXmlSerializer : IXmlSerializable
{
	private readonly UserDataHolder _mapper;

	public abstract void ReadXml(XmlReader reader);

	public abstract void WriteXml(XmlWriter writer);

	public ObjectXmlSerializer(UserDataHolder mapper)
	{
		_mapper = mapper;
	}

	protected UserDataHolder GetContext()
	{
		return _mapper;
	}

	/// <summary>
	/// Returning null means no schema is offered through the IXmlSerializable contract.
	/// </summary>
	public XmlSchema GetSchema()
	{
		return null;
	}

	/// <summary>
	/// Unlike WriteFormula, no element is opened here, so the reader must already be where the
	/// formula's content starts.
	/// </summary>
	protected FormulaObject ReadFormula(XmlReader reader)
	{
		var parser = new FormulaXmlSerializer(GetContext());
		parser.ReadXml(reader);
		return parser.FormulaObject;
	}

	protected CurrencyObject ReadCurrency(XmlReader reader)
	{
		var xmlHelper = new CurrencySetting(GetContext());
		xmlHelper.ReadXml(reader);
		return xmlHelper.CurrencyObject;
	}

	protected void WriteFormula(XmlWriter writer, String elementName, FormulaObject formulaObject)
	{
		var helper = new FormulaXmlSerializer(GetContext(), formulaObject);
		writer.WriteStartElement(elementName);
		helper.WriteXml(writer);
		writer.WriteEndElement();
	}

	protected void WriteCurrency(XmlWriter writer, String elementName, CurrencyObject currency)
	{
		var helper = new CurrencySetting(GetContext(), currency);
		writer.WriteStartElement(elementName);
		helper.WriteXml(writer);
		writer.WriteEndElement();
	}

	protected static Version ReadVersion(XmlReader reader, Version maxVersion)
	{
		Version version;
		// Fails when the attribute is absent or cannot be parsed as a Version.
		if (!XmlHelper.TryReadVersionAttribute(reader, ResourceStrings.Lookup(-467404714), out version))
		{
			throw CreateMissingOrInvalidValueException(reader);
		}
		// A file version above the ceiling is rejected, so with a maxVersion of 2.1 a file marked
		// 3.0 throws, while 2.1 or 1.0 are returned.
		if (version > maxVersion)
		{
			throw CreateInvalidValueException(reader);
		}
		return version;
	}

	private static XmlSyntaxException CreateMissingOrInvalidValueException(XmlReader reader)
	{
		// The message names reader.Name, the node the reader is on when the error is raised.
		string errorMessage = string.Format(ResourceStrings.Lookup(-467531917), reader.Name);
		return XmlHelper.CreateSyntaxException(reader, errorMessage);
	}

	private static XmlSyntaxException CreateInvalidValueException(XmlReader reader)
	{
		string errorMessage = string.Format(ResourceStrings.Lookup(-467531996), reader.Name);
		return XmlHelper.CreateSyntaxException(reader, errorMessage);
	}
}
