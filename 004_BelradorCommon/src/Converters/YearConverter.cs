/*
 * Replaces a null year with the current year in both binding directions and passes any other value
 * through unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Belrador.Common.Converters
{
	public class YearConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return NullYearToCurrentYear(value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return NullYearToCurrentYear(value);
		}

		private object NullYearToCurrentYear(object value)
		{
			if (value == null)
			{
				// The year comes from the local clock and is boxed as an int.
				value = DateTime.Now.Year;
			}
			return value;
		}
	}
}
