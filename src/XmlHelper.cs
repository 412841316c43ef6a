using System;
using System.IO;
using System.Security;
using System.Xml;

/// <summary>
/// Reading helpers shared by the import serializers (brokerage formulas, custom grids, CSV
/// templates, alerts, formula parameters): a well-formedness check before any import, enum
/// element content, the version attribute, and the syntax errors the importers report with the
/// reader's line.
/// </summary>
public static class XmlHelper
{
    /// <summary>
    /// True when the text parses as XML. It is read as an element fragment, as the importers read
    /// it, with no DTD and no external resources.
    /// </summary>
    public static bool IsWellFormed(string xml)
    {
        var settings = new XmlReaderSettings
        {
            ConformanceLevel = ConformanceLevel.Fragment,
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null,
        };
        try
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                while (reader.Read())
                {
                }
            }
            return true;
        }
        catch (XmlException)
        {
            return false;
        }
    }

    /// <summary>
    /// Reads the content of the element the reader is on, which moves the reader past it, and
    /// parses it as a name of the enum. A text that names no member gives false.
    /// </summary>
    public static bool TryReadEnumContent<T>(XmlReader reader, out T value) where T : struct
    {
        string text = reader.ReadElementContentAsString();
        return Enum.TryParse(text, false, out value) && Enum.IsDefined(typeof(T), value);
    }

    /// <summary>
    /// Reads the named attribute of the element the reader is on as a version; a missing or
    /// unparsable attribute gives false.
    /// </summary>
    public static bool TryReadVersionAttribute(XmlReader reader, string attributeName, out Version version)
    {
        string text = reader.GetAttribute(attributeName);
        if (text == null)
        {
            version = null;
            return false;
        }
        return Version.TryParse(text, out version);
    }

    /// <summary>
    /// The error for an element the importer does not know, at the reader's line.
    /// </summary>
    public static XmlSyntaxException CreateSyntaxError(XmlReader reader)
    {
        return CreateSyntaxException(reader, "Unexpected element '" + reader.Name + "'.");
    }

    /// <summary>
    /// An error with the given message, at the reader's line when the reader knows its lines.
    /// </summary>
    public static XmlSyntaxException CreateSyntaxException(XmlReader reader, string message)
    {
        if (reader is IXmlLineInfo lineInfo && lineInfo.HasLineInfo())
        {
            return new XmlSyntaxException(lineInfo.LineNumber, message);
        }
        return new XmlSyntaxException(message);
    }
}
