/*
 * Replaces a null value with false in both binding directions and passes any non-null value
 * through unchanged, whatever its type.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Belrador.Common.Converters
{
	public class NullableBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return NullableBooleanToFalse(value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return NullableBooleanToFalse(value);
		}

		/// <summary>
		/// Both directions share this helper, so a null written back from the target also becomes
		/// false.
		/// </summary>
		private object NullableBooleanToFalse(object value)
		{
			if (value == null)
			{
				return false;
			} else
			{
				return value;
			}
		}
	}
}
