/*
 * Maps any non-null value to Visible and null to Hidden, which keeps the element's layout space,
 * unlike Collapsed. Converting back always throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Views
{
	public sealed class NullToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				return Visibility.Visible;
			}
			return Visibility.Hidden;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new Exception(ResourceStrings.Lookup(-467570185));
		}
	}
}
