using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;

/// <summary>
/// Reading helpers shared by the XML serializers of formulas, parameters, grids and templates.
/// </summary>
public static class XmlHelper
{
    /// <summary>
    /// True when the text parses as XML content (one or more elements); DTDs are refused and
    /// nothing external is fetched.
    /// </summary>
    public static bool IsWellFormed(string xml)
    {
        if (xml == null)
        {
            return false;
        }

        XmlReaderSettings settings = new XmlReaderSettings
        {
            ConformanceLevel = ConformanceLevel.Fragment,
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null
        };
        try
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                bool hasElement = false;
                while (reader.Read())
                {
                    hasElement |= reader.NodeType == XmlNodeType.Element;
                }
                return hasElement;
            }
        }
        catch (XmlException)
        {
            return false;
        }
    }

    /// <summary>
    /// The error a serializer throws on an element it does not know: names the element and the
    /// line it stands on.
    /// </summary>
    public static XmlSyntaxException CreateSyntaxError(XmlReader reader)
    {
        string message = string.Format(CultureInfo.InvariantCulture, "Unexpected element '{0}'.", reader.Name);
        return CreateSyntaxException(reader, message);
    }

    /// <summary>
    /// An XmlSyntaxException with the given message, carrying the reader's line number when the
    /// reader knows it.
    /// </summary>
    public static XmlSyntaxException CreateSyntaxException(XmlReader reader, string message)
    {
        if (reader is IXmlLineInfo lineInfo && lineInfo.HasLineInfo())
        {
            return new XmlSyntaxException(lineInfo.LineNumber, message);
        }
        return new XmlSyntaxException(message);
    }

    /// <summary>
    /// Reads the version attribute of the current element; false when it is missing or is not a
    /// version number.
    /// </summary>
    public static bool TryReadVersionAttribute(XmlReader reader, string attributeName, out Version version)
    {
        string text = reader.GetAttribute(attributeName);
        return Version.TryParse(text, out version);
    }

    /// <summary>
    /// Reads the current element's text as an enum member name (or number) and moves past the
    /// element; false, leaving value at its default, when the text names no member.
    /// </summary>
    public static bool TryReadEnumContent<T>(XmlReader reader, out T value) where T : struct, Enum
    {
        string text = reader.ReadElementContentAsString();
        if (Enum.TryParse(text?.Trim(), false, out value) && Enum.IsDefined(typeof(T), value))
        {
            return true;
        }
        value = default(T);
        return false;
    }
}

/// <summary>
/// Element names of the trade expense formula XML (TradeExpenseFormulaSerializer); each is the
/// name of the property it holds.
/// </summary>
public static class XmlElementNames
{
    public const string Name = "Name";
    public const string Description = "Description";
    public const string Order = "Order";
    public const string AccountChargeType = "AccountChargeType";
    public const string IsCurrencyDifferent = "IsCurrencyDifferent";
    public const string Currency = "Currency";
    public const string Formula = "Formula";
    public const string IsEnabled = "IsEnabled";
}

/// <summary>
/// Attribute names of the trade expense formula XML.
/// </summary>
public static class XmlAttributeNames
{
    public static readonly string Version = ResourceStrings.Lookup(-467404714);
}
