/*
 * Exception carrying a FormulaValue error, an optional source span and optional detail text. The
 * detail text is cached in a field and, when the error is an extended value, also copied into a
 * named entry on it, so GetMessage can recover it from the error alone. WithContext and WithErrors
 * set these and return the same instance. ToString adds the span and detail text only for
 * ErrorDetail errors.
 */
using System;
using System.Text;

internal sealed class ErrorDetailException : Exception
{
    internal ErrorDetailException(DataFeedNode node)
        : base(string.Empty)
    {
        // The node builds the error from empty arguments, and the base message stays empty.
        Error = (FormulaValue)node.Create(FormulaArguments.Empty);
    }

    internal ErrorDetailException(DataFeedNode node, string message)
        : base(message)
    {
        // The message is both the base exception message and the single argument the node builds
        // the error from.
        Error = (FormulaValue)node.Create(new FormulaValue[] { (FormulaValue)message });
    }

    /// <summary>
    /// The base message is derived from the error itself by BuildMessage.
    /// </summary>
    internal ErrorDetailException(FormulaValue error)
        : base(BuildMessage(error))
    {
        Error = error;
    }
    public FormulaValue Error { get; }

    private DateSpan _context;
    public DateSpan GetContext()
    {
        return _context;
    }

    internal void SetContext(DateSpan context)
    {
        _context = context;
    }

    private string _errorDetails;

    /// <summary>
    /// Text cached through SetMessage wins. Otherwise the named entry of an extended error is read,
    /// and null is returned when there is no error, it is not extended, or the entry is undefined.
    /// </summary>
    public string GetMessage()
    {
        if (_errorDetails != null)
        {
            return _errorDetails;
        }
        if (Error == null)
        {
            return null;
        }

        if (!Error.IsExtended())
        {
            return null;
        }
        FormulaValue details = Error.AsExtended().ResolveName(ResourceStrings.GetMessage(-467421673));
        if (ReferenceEquals(details, FormulaValue.Undefined))
        {
            return null;
        }
        return FormulaTypeConversion.ToText(details);
    }

    /// <summary>
    /// Passing null clears the cache but leaves any entry already on the error, so GetMessage then
    /// falls back to that entry.
    /// </summary>
    internal void SetMessage(string response)
    {
        _errorDetails = response;
        if (response != null)
        {
            if (Error.IsExtended())
            {
                Error.AsExtended().Set(ResourceStrings.GetMessage(-467421673), new FormulaValue(response), false, false, false);
            }
        }
    }

    /// <summary>
    /// Extended errors use the text of a named entry, string errors use their own text, and
    /// anything else uses ToString.
    /// </summary>
    private static string BuildMessage(FormulaValue error)
    {
        if (error.IsExtended())
        {
            return error.AsExtended().ResolveName(ResourceStrings.GetMessage(-467442399)).ToString();
        }
        if (error.IsString())
        {
            return error.AsString();
        }
        return error.ToString();
    }

    internal ErrorDetailException WithContext(DateSpan context)
    {
        SetContext(context);
        return this;
    }

    /// <summary>
    /// Builds one formatted line per contract, each followed by that contract's span, and stores
    /// the whole text as the detail message.
    /// </summary>
    internal ErrorDetailException WithErrors(Context context)
    {
        StringBuilder builder = new StringBuilder();
        foreach (Contract contract in context.GetContracts())
        {
            builder.AppendFormat(ResourceStrings.GetMessage(-467421657), contract);
            AppendContext(builder, contract.GetSpan());
            builder.AppendLine();
        }
        SetMessage(builder.ToString());
        return this;
    }

    public override string ToString()
    {
        if (Error == null)
        {
            return string.Empty;
        }
        // Errors that are not ErrorDetail values print as they are, without span or detail text.
        if (!Error.Is<ErrorDetail>())
        {
            return Error.ToString();
        }
        StringBuilder builder = new StringBuilder(Error.ToString());
        if (GetContext() != null)
        {
            AppendContext(builder, GetContext());
        }
        if (!string.IsNullOrWhiteSpace(GetMessage()))
        {
            builder.AppendLine();
            builder.AppendLine();
            builder.AppendLine(ResourceStrings.GetMessage(-467421644));
            builder.AppendLine(GetMessage());
        }
        return builder.ToString();
    }

    private static void AppendContext(StringBuilder builder, DateSpan context)
    {
        builder.Append(ResourceStrings.GetMessage(-467421221));
        // The unit part is written only when it has visible text; the row and column always
        // follow.
        if (!string.IsNullOrWhiteSpace(context.Unit))
        {
            builder.AppendFormat(ResourceStrings.GetMessage(-467421232), context.Unit);
        }
        builder.AppendFormat(ResourceStrings.GetMessage(-467421201), context.Start.Row, context.Start.Column);
    }
}
