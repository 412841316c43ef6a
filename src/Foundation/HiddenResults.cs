/// <summary>
/// What the hidden window-attachment code resolves to. Only that code makes one.
/// </summary>
public sealed class ResolvedResult
{
}

/// <summary>
/// An XML document as the hidden XML reader returns it. Only that code makes one.
/// </summary>
public sealed class XmlObject
{
}
