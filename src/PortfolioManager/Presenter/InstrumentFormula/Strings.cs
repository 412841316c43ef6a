namespace PortfolioManager.Presenter.InstrumentFormula
{
    /// <summary>
    /// The file dialog texts of the instrument formula manager's export and import. They are the
    /// markers the alerts manager's own XML export and import dialogs use (AlertsView).
    /// </summary>
    internal static class Strings
    {
        public static string ANY_FILTER => ResourceStrings.Lookup(-467534801);

        public static string XML_DOT_EXTENSION => ResourceStrings.Lookup(-467436268);
    }
}
