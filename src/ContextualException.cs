/*
 * Exception with a fixed resource message that also carries the list's text, captured at
 * construction, and a caller-supplied detail string.
 */
using System;

internal sealed class ContextualException : Exception
{
    private readonly string sourceText;
    private readonly string detail;

    internal ContextualException(INordelorList list, string detail) : base(ResourceStrings.Lookup(-467421195))
    {
        this.detail = detail;
        sourceText = list.ToString();
    }

    public string GetSourceText()
    {
        return sourceText;
    }

    public string GetDetail()
    {
        return detail;
    }
}
