using System;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;

namespace PortfolioManager.DataFeed.Plugin.Yahoo.YahooEndOfDay
{
    /// <summary>
    /// Reads a cell into a nullable number, taking the given placeholder texts as no value, so a
    /// placeholder in a numeric cell yields null instead of a parse failure.
    /// </summary>
    public sealed class NullableTypeConverter : NullableConverter
    {
        private readonly string[] _nullValues;

        public NullableTypeConverter(Type type, TypeConverterCache typeConverterCache, string[] nullValues)
            : base(type, typeConverterCache)
        {
            _nullValues = nullValues;
        }

        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if (text != null && _nullValues.Contains(text))
            {
                return null;
            }
            return base.ConvertFromString(text, row, memberMapData);
        }
    }
}
