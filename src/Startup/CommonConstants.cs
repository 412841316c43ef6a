namespace PortfolioManager.SystemSupport
{
    /// <summary>
    /// Constants of the start-up: the theme the application opens in and the log category of
    /// unexpected exceptions (the start passes it where the logger takes its source name).
    /// </summary>
    internal static class CommonConstants
    {
        public const string THEME_WASHINGTON = "Washington";
        public const string UNEXPECTED_EXCEPTION_CATEGORY = "UnexpectedException";
    }
}
