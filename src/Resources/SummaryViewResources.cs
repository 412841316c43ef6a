namespace PortfolioManager.Resources
{
    /// <summary>
    /// Named texts and resource keys of the summary panel. Their values are not in the program's
    /// files, so each comes back as a marker made of its key (as DatabaseModelResources does).
    /// </summary>
    internal static class SummaryViewResources
    {
        public static string errMsg_ViewConfigurationNotSupported => nameof(errMsg_ViewConfigurationNotSupported);

        public static string eSize_ExpanderWidth => nameof(eSize_ExpanderWidth);

        public static string eUIElement_ItemsLabelPrefix => nameof(eUIElement_ItemsLabelPrefix);
    }
}
