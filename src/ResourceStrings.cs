// Stand-in for the program's hidden strings. The texts behind the numbers are hidden and are not
// decoded here: each call returns a marker made from its number alone, so that hidden strings stay
// hidden and distinct. Both calls give one marker for one number: the program registers a rule
// set under GetMessage(n) and asks for it under Lookup(n).
internal static class ResourceStrings
{
    public static string Lookup(int id)
    {
        return "R" + id.ToString("X8");
    }

    public static string GetMessage(int id)
    {
        return Lookup(id);
    }
}
