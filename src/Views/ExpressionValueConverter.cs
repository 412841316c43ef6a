/*
 * Hands every conversion to an object obtained from ResourceProvider, passing this converter and
 * all Convert arguments along with a fixed key. Converting back always throws, so only one-way
 * bindings can use it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Views
{
	public sealed class ExpressionValueConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return ResourceProvider.GetInstance().Invoke(ResourceProvider.GetContext(), "da6Ikeb7V4", new object[]
			{
				this,
				value,
				targetType,
				parameter,
				culture
			});
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new Exception(ResourceStrings.Lookup(-467570185));
		}
	}
}
