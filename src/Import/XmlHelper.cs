using System;
using System.Security;
using System.Xml;

/// <summary>
/// Helpers of the XML import/export serializers: a well-formedness check of a whole document or
/// fragment, enum and version reading, and the syntax errors the importers report on their own.
/// </summary>
public static class XmlHelper
{
    /// <summary>
    /// True when the text parses as XML (one or more elements); DTDs are refused and nothing
    /// external is resolved.
    /// </summary>
    public static bool IsWellFormed(string xml)
    {
        if (string.IsNullOrWhiteSpace(xml))
        {
            return false;
        }

        var settings = new XmlReaderSettings
        {
            ConformanceLevel = ConformanceLevel.Fragment,
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null
        };

        try
        {
            using (var reader = XmlReader.Create(new System.IO.StringReader(xml), settings))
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
    /// The error for an element the reader did not expect where it stands.
    /// </summary>
    public static XmlSyntaxException CreateSyntaxError(XmlReader reader)
    {
        return CreateSyntaxException(reader, string.Format("Unexpected element '{0}'", reader.Name));
    }

    /// <summary>
    /// Carries the reader's line number when it knows it.
    /// </summary>
    public static XmlSyntaxException CreateSyntaxException(XmlReader reader, string message)
    {
        var lineInfo = reader as IXmlLineInfo;
        if (lineInfo != null && lineInfo.HasLineInfo())
        {
            return new XmlSyntaxException(lineInfo.LineNumber, message);
        }

        return new XmlSyntaxException(message);
    }

    /// <summary>
    /// Reads the element's text and moves past the element; false (and the default) when the text
    /// names no member of the enum.
    /// </summary>
    public static bool TryReadEnumContent<T>(XmlReader reader, out T value) where T : struct
    {
        string text = reader.ReadElementContentAsString();
        if (Enum.TryParse(text, false, out value) && Enum.IsDefined(typeof(T), value))
        {
            return true;
        }

        value = default(T);
        return false;
    }

    /// <summary>
    /// Reads the version attribute of the element the reader stands on; the reader stays there.
    /// </summary>
    public static bool TryReadVersionAttribute(XmlReader reader, string attributeName, out Version version)
    {
        string text = reader.GetAttribute(attributeName);
        return Version.TryParse(text, out version);
    }
}
