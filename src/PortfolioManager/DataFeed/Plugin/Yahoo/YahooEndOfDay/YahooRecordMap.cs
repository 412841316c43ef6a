/*
 * Defines how CsvHelper reads each CSV row of end-of-day prices into a YahooEndOfDayRecord.
 * Columns are matched by header name, and every column is read with the en-GB culture. The price
 * and volume columns use nullable converters, so a cell holding the marker string becomes null
 * instead of failing the row.
 */
using System.Globalization;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;

namespace PortfolioManager.DataFeed.Plugin.Yahoo.YahooEndOfDay
{
    public sealed class YahooRecordMap : ClassMap<YahooEndOfDayRecord>
    {
        /// <summary>
        /// Shared by all maps, so every column parses numbers with the same separators.
        /// </summary>
        private static readonly CultureInfo Culture = CultureInfo.CreateSpecificCulture("en-GB");

        public YahooRecordMap()
        {
            var converterCache = new TypeConverterCache();
            // Both converters take the same single marker string to treat as null.
            var intConverter = new NullableTypeConverter(typeof(int?), converterCache, new[] { ResourceStrings.Lookup(-467443948) });
            var doubleConverter = new NullableTypeConverter(typeof(double?), converterCache, new[] { ResourceStrings.Lookup(-467443948) });

            // The date must be exactly year-month-day, for example 2020-03-15.
            Map(o => o.Date).Name("Date").TypeConverterOption.CultureInfo(Culture)
                            .TypeConverterOption.Format("yyyy-MM-dd");
            Map(o => o.Open).Name("Open").TypeConverter(doubleConverter).TypeConverterOption.CultureInfo(Culture);
            Map(o => o.High).Name("High").TypeConverter(doubleConverter).TypeConverterOption.CultureInfo(Culture);
            Map(o => o.Low).Name("Low").TypeConverter(doubleConverter).TypeConverterOption.CultureInfo(Culture);
            Map(o => o.Close).Name("Close").TypeConverter(doubleConverter).TypeConverterOption.CultureInfo(Culture);
            // The header text contains a space, so it must be named explicitly.
            Map(o => o.AdjClose).Name("Adj Close").TypeConverter(doubleConverter).TypeConverterOption.CultureInfo(Culture);
            // Volume goes through the int converter, so a fractional value is not accepted.
            Map(o => o.Volume).Name("Volume").TypeConverter(intConverter).TypeConverterOption.CultureInfo(Culture);
        }
    }
}
