namespace PortfolioManager.Resource.Language.Culture
{
    /// <summary>
    /// Captions of the dividend grid panel. The program's texts for them are not in its sources and
    /// none are made up here: each gives its own name as a marker.
    /// </summary>
    internal static class indicators
    {
        public static string Caption_AllSecurities => nameof(Caption_AllSecurities);

        public static string Caption_Darvas_NoBoxRangeIdMatch => nameof(Caption_Darvas_NoBoxRangeIdMatch);

        public static string Caption_DividendBalancesToShowOnlyChosenSecurity => nameof(Caption_DividendBalancesToShowOnlyChosenSecurity);

        public static string Caption_Filter_IsInvalid => nameof(Caption_Filter_IsInvalid);

        public static string Caption_ShowAll => nameof(Caption_ShowAll);
    }
}
