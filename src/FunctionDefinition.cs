/// <summary>
/// The runtime's string prototype: an empty string object whose constructor is the String
/// constructor (ConcatenateFunction); string objects inherit from it.
/// </summary>
internal sealed class FunctionDefinition : StringCharacterSource
{
    private FunctionDefinition(Context context)
        : base(context)
    {
    }

    public static FunctionDefinition Create(Context context, ConcatenateFunction constructor)
    {
        var prototype = new FunctionDefinition(context);
        prototype.SetPrototype(context.GetObjectConstructor().GetPrototypeObject());
        prototype.SetSource(FormulaValue.Empty);
        prototype.SetExtensible(true);
        prototype.FastAddProperty(ResourceStrings.Lookup(-467440394), 0, false, false, false);
        prototype.FastAddProperty(ResourceStrings.Lookup(-467440584), constructor, true, false, true);
        return prototype;
    }

    /// <summary>
    /// The text without white space (Unicode spaces and line ends) at either end, as numbers are
    /// read from text.
    /// </summary>
    public static string NormalizeNumber(string text)
    {
        return text.Trim();
    }
}
