/// <summary>
/// Static helpers for text conversion and escaping, XML reading and writing of binary data and
/// cipher objects, and byte/string encoding. No method holds logic of its own. Each one packs its
/// arguments into an object array in parameter order, then passes that array with a fixed key and
/// the resource stream to InvokeFunction or InvokeAction on ResourceProvider's delegate factory.
/// Results come back as object and are cast to the declared return type, so a result of another
/// type makes the cast throw. The class keeps no state between calls.
/// </summary>
internal static class XmlSerializationHelper
{
    /// <summary>
    /// ConvertToText and ConvertFromText pass different keys, so they reach separate delegates;
    /// nothing here ties one to be the inverse of the other.
    /// </summary>
    public static string ConvertToText(string value) => (string)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieK*7q", new object[1]
    {
        value
    });

    public static string ConvertFromText(string text) => (string)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieK3=:", new object[1]
    {
        text
    });

    public static XmlObject ReadXmlObject(System.Xml.XmlReader reader) => (XmlObject)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieJm+m", new object[1]
    {
        reader
    });

    public static XmlObject ParseXmlObject(string xml) => (XmlObject)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieHFK^", new object[1]
    {
        xml
    });

    public static string EscapeString(string value) => (string)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieJQp7", new object[1]
    {
        value
    });

    /// <summary>
    /// The three arguments are positional; changing their order here changes what the resolved
    /// delegate receives.
    /// </summary>
    public static string FormatValue(string value, int length, bool option) => (string)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieHORF", new object[3]
    {
        value,
        length,
        option
    });

    /// <summary>
    /// The caller's reader instance itself is passed, so any reading the delegate does moves that
    /// same reader.
    /// </summary>
    public static byte[] ReadBinaryBlock(System.Xml.XmlReader reader, int length) => (byte[])ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieHa_+", new object[2]
    {
        reader,
        length
    });

    public static byte[] ReadBinaryContent(System.Xml.XmlReader reader) => (byte[])ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieH\"4:", new object[1]
    {
        reader
    });

    public static byte[] ReadBinaryNamed(System.Xml.XmlReader reader, string name) => (byte[])ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieH\"37", new object[2]
    {
        reader,
        name
    });

    /// <summary>
    /// Void helpers use InvokeAction instead of InvokeFunction, so nothing is returned or cast.
    /// </summary>
    public static void WriteBinaryElement(System.Xml.XmlWriter writer, string name, byte[] data) => ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetResourceStream(), "d*U7ieH+9a", new object[3]
    {
        writer,
        name,
        data
    });

    /// <summary>
    /// The cipher comes first in the argument array, ahead of the writer, matching the parameter
    /// order.
    /// </summary>
    public static void WriteObjectElement(IRsaCipher cipher, System.Xml.XmlWriter writer, string name, bool option) => ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetResourceStream(), "d*U7ieH4?_", new object[4]
    {
        cipher,
        writer,
        name,
        option
    });

    public static void ApplyObjectElement(IRsaCipher cipher, System.Xml.XmlReader reader, string name) => ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetResourceStream(), "d*U7ieIC-b", new object[3]
    {
        cipher,
        reader,
        name
    });

    public static string ObjectToString(IRsaCipher cipher, bool option) => (string)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieHsi3", new object[2]
    {
        cipher,
        option
    });

    /// <summary>
    /// The locator is passed along with the text; the returned object must implement IRsaCipher or
    /// the cast throws.
    /// </summary>
    public static IRsaCipher ObjectFromString(ScopedServiceLocator locator, string text) => (IRsaCipher)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieI'o'", new object[2]
    {
        locator,
        text
    });

    /// <summary>
    /// The EncodingKind value is boxed into the argument array like every other argument.
    /// </summary>
    public static string BytesToString(byte[] data, EncodingKind encoding) => (string)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieMPk`", new object[2]
    {
        data,
        encoding
    });

    public static byte[] StringToBytes(string text, EncodingKind encoding) => (byte[])ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieMYrg", new object[2]
    {
        text,
        encoding
    });

    public static string UnescapeString(string value) => (string)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieJZt<", new object[1]
    {
        value
    });

    internal static string GetResourceName(System.Reflection.Assembly assembly, System.Type type) => (string)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieM,Tf", new object[2]
    {
        assembly,
        type
    });

    internal static void LogMessage(string message) => ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetResourceStream(), "d*U7ieMGep", new object[1]
    {
        message
    });

    /// <summary>
    /// The cast unboxes, so the delegate must return exactly a boxed ushort. A boxed int, for
    /// example, throws even when its value is small, and a null result throws as well.
    /// </summary>
    internal static ushort ReadUShortFromBytes(byte[] data) => (ushort)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieNDG:", new object[1]
    {
        data
    });

    /// <summary>
    /// The same unboxing rule applies here: only a boxed int converts.
    /// </summary>
    private static int ParseNumber(string text) => (int)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieNMM'", new object[1]
    {
        text
    });

    /// <summary>
    /// The returned object must be a string array; a null result passes through the cast as null.
    /// </summary>
    private static string[] SplitText(string text) => (string[])ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "d*U7ieN_[.", new object[1]
    {
        text
    });
}
