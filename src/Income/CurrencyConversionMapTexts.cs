namespace strings
{
    /// <summary>
    /// Texts of the user interface, each its own name as a marker (the program's texts are not in
    /// its sources).
    /// </summary>
    internal static class uistrings
    {
        internal static class UI
        {
            public static string CurrencyConversionMapping => nameof(CurrencyConversionMapping);
        }
    }
}
