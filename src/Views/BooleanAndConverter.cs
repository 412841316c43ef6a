/*
 * Combines three bound flags into one boolean for a one-way multi-binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;

#nullable enable

namespace Views {
	
	public sealed partial class BooleanAndConverter : IMultiValueConverter {

		public object? Convert(object[] values, Type? targetType, object? parameter, CultureInfo? culture) {

			// Any non-bool value, such as an unset binding, yields false; the values array must
			// hold at least three items.
			if (!(values[0] is bool isDataModified) || !(values[1] is bool dataModifiedIndicator) || !(values[2] is bool isDialogOpen)) {
				return false;
			}

			var currentState = (bool)values[0];
			var indicatorDataModified = (bool)values[1];

			// When the indicator flag is off the dialog flag is ignored: (true, false, false)
			// gives true, while (true, true, false) gives false.
			if (!indicatorDataModified) {
				return currentState;
			}

			return currentState && isDialogOpen;
		}

		/// <summary>
		/// The flags are read only: a binding through this converter runs one way.
		/// </summary>
		public object[] ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo? culture) {
			throw new NotSupportedException();
		}
	}
}
