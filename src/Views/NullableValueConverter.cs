/*
 * A one-way WPF converter that replaces numeric values with the result of NumericHelpers.Sign and
 * returns every other value unchanged; converting back always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Views
{		
	public sealed class NullableValueConverter : IValueConverter
	{
		public object Convert (Object value, Type TargetType, object parameter,
			CultureInfo culture)
		{
			if (NumericTypeChecks.IsNumeric (value))
				return NumericHelpers.Sign (value);
			return value;
		}
		public object ConvertBack (Object value, Type TargetType, object parameter,
			CultureInfo culture)
		{
			throw new Exception ("Doest not support");
		}
	}
}
