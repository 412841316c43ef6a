namespace PortfolioManager.Util
{
    /// <summary>
    /// Shared string sentinels; Undefined is the code and name of the placeholder currency.
    /// </summary>
    public static class StringValue
    {
        public const string Undefined = "Undefined";
    }
}
