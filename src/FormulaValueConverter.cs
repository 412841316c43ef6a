/// <summary>
/// Turns the value of a formula into the .NET value a grid cell or output field shows: a decimal
/// or double for a number, a string, a bool, the object itself, or null for null and undefined.
/// </summary>
public static class FormulaValueConverter
{
    public static object ToObject(FormulaValue value)
    {
        if (value == null || value.IsNull())
        {
            return null;
        }
        return value.ToObject();
    }

    public static object ConvertValue(FormulaValue value)
    {
        return ToObject(value);
    }
}
