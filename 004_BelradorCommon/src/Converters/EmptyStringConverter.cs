/*
 * Maps an empty string to null in both binding directions and passes other strings and null
 * through unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Belrador.Common.Converters
{
	public class EmptyStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return EmptyStringToNull(value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return EmptyStringToNull(value);
		}

		private object EmptyStringToNull(object value)
		{
			// The cast requires a string or null; a value of any other type throws here.
			string val = (string)value;
			if (string.IsNullOrEmpty(val)) { return null; }
			else return value;
		}
	}
}
