/*
 * Maps a boolean to Visible or Collapsed, with the converter parameter choosing whether true shows
 * or collapses the element.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Belrador.Common.Converters {
	[ValueConversion(typeof(bool), typeof(Visibility))]
	public class ParamBoolToCollapseConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			// Convert.ToBoolean gives false for null and parses strings such as "True".
			bool b = System.Convert.ToBoolean(value);
			// A parameter is required, and its upper-cased text must be exactly REGULAR or
			// INVERSE; anything else throws.
			string sParam = parameter.ToString().ToUpperInvariant();
			if(sParam == "INVERSE") {
				return b ? Visibility.Collapsed : Visibility.Visible;
			} else if(sParam == "REGULAR") {
				return (!b) ? Visibility.Collapsed : Visibility.Visible;
			} else {
				throw new Exception("Converter parameter must be a string containing either \"Regular\" for regular boolean conversion OR \"Inverse\" for inverse boolean conversion");
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
