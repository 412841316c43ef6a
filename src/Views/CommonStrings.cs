namespace Views
{
    /// <summary>
    /// Named texts of the instrument chooser. Their texts are not in the program's files, so each
    /// comes back as a marker made of its key (as Resources/Strings.cs does).
    /// </summary>
    internal static class CommonStrings
    {
        public static string ThisInstrumentTypeIsNotSupported => nameof(ThisInstrumentTypeIsNotSupported);
    }
}
