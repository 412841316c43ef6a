namespace PortfolioManager.Validation.Validator.DatabaseModel.Ticker
{
    /// <summary>
    /// Field names of the stock ticker rules, used in the validation report. The program's texts for
    /// them are not in its sources and none are made up here: each gives its own name as a marker.
    /// </summary>
    internal static class Resources
    {
        public static string StockTicker_Report_Field_BookValuePerShare => nameof(StockTicker_Report_Field_BookValuePerShare);

        public static string StockTicker_Report_Field_CurrencyObject => nameof(StockTicker_Report_Field_CurrencyObject);

        public static string StockTicker_Report_Field_DividendPayoutRatio => nameof(StockTicker_Report_Field_DividendPayoutRatio);

        public static string StockTicker_Report_Field_EarningsPerShare => nameof(StockTicker_Report_Field_EarningsPerShare);

        public static string StockTicker_Report_Field_FiftyDayAverage => nameof(StockTicker_Report_Field_FiftyDayAverage);

        public static string StockTicker_Report_Field_FiftyTwoWeekHigh => nameof(StockTicker_Report_Field_FiftyTwoWeekHigh);

        public static string StockTicker_Report_Field_FiftyTwoWeekLow => nameof(StockTicker_Report_Field_FiftyTwoWeekLow);

        public static string StockTicker_Report_Field_FloatingStock => nameof(StockTicker_Report_Field_FloatingStock);

        public static string StockTicker_Report_Field_ForwardAnnualDividendRatePerUnit => nameof(StockTicker_Report_Field_ForwardAnnualDividendRatePerUnit);

        public static string StockTicker_Report_Field_ForwardAnnualDividendYield => nameof(StockTicker_Report_Field_ForwardAnnualDividendYield);

        public static string StockTicker_Report_Field_MarketCapitalization => nameof(StockTicker_Report_Field_MarketCapitalization);

        public static string StockTicker_Report_Field_PriceEarningsToGrowthRatio => nameof(StockTicker_Report_Field_PriceEarningsToGrowthRatio);

        public static string StockTicker_Report_Field_PriceToEarningsRatio => nameof(StockTicker_Report_Field_PriceToEarningsRatio);

        public static string StockTicker_Report_Field_PriceToSalesRatio => nameof(StockTicker_Report_Field_PriceToSalesRatio);

        public static string StockTicker_Report_Field_TrailingAnnualDividendRatePerUnit => nameof(StockTicker_Report_Field_TrailingAnnualDividendRatePerUnit);

        public static string StockTicker_Report_Field_TrailingAnnualDividendYield => nameof(StockTicker_Report_Field_TrailingAnnualDividendYield);

        public static string StockTicker_Report_Field_TwoHundredDayAverage => nameof(StockTicker_Report_Field_TwoHundredDayAverage);
    }
}
