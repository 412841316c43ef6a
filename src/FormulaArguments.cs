/// <summary>
/// Argument lists of the formula runtime's built-in functions: the empty list, and reading an
/// argument by position where a missing argument reads as undefined (or as the given default).
/// </summary>
internal static class FormulaArguments
{
    /// <summary>
    /// The empty argument list, shared by every call that passes no arguments.
    /// </summary>
    public static readonly FormulaValue[] Empty = new FormulaValue[0];

    public static readonly FormulaValue[] EmptyValues = Empty;

    /// <summary>
    /// The given values as an argument list.
    /// </summary>
    public static FormulaValue[] ArgumentList(params FormulaValue[] values)
    {
        return values;
    }

    /// <summary>
    /// The argument at the index; undefined when the list is shorter.
    /// </summary>
    public static FormulaValue GetItem(FormulaValue[] arguments, int index)
    {
        return GetItem(arguments, index, FormulaValue.Undefined);
    }

    /// <summary>
    /// The argument at the index; the default value when the list is shorter.
    /// </summary>
    public static FormulaValue GetItem(FormulaValue[] arguments, int index, FormulaValue defaultValue)
    {
        return index < arguments.Length ? arguments[index] : defaultValue;
    }

    public static FormulaValue At(FormulaValue[] arguments, int index)
    {
        return GetItem(arguments, index);
    }

    public static FormulaValue GetAt(FormulaValue[] arguments, int index)
    {
        return GetItem(arguments, index);
    }

    public static FormulaValue GetElement(FormulaValue[] arguments, int index)
    {
        return GetItem(arguments, index);
    }
}
