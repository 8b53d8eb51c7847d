using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Belrador.Common.Converters
{
	/// <summary>
	/// Takes inputs of three or four parameters.
	/// First two parameters should be string, bool or operation to compare.
	/// Third and Fourth parameters should be bools to compare.
	/// If the first two are equal then it also compares the third and forth.
	/// </summary>
	/// It does not check the expandercollapsestate if parameters length is 3
	public class TextComparePlusBoolToVisibility : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Only arrays of length 3 or 4 can give Visible; any other length collapses.
			if (values.Count().Equals(3))
			{
				if (values[0] is string && values[2] is bool)
				{
					// Text is compared case-insensitively via ToUpper. values[1] is not
					// type-checked, and a null there throws on ToString.
					if (values[0].ToString().ToUpper() == values[1].ToString().ToUpper() && System.Convert.ToBoolean(values[2]))
					{
						return Visibility.Visible;
					} else
					{
						return Visibility.Collapsed;
					}
				} else
				{
					return Visibility.Collapsed;
				}
			} else if (values.Count().Equals(4))
			{
				if (values[0] is string && values[2] is bool && values[3] is bool)
				{
					// In the four-value form both flags must be true as well as the texts
					// matching.
					if (values[0].ToString().ToUpper().Equals(values[1].ToString().ToUpper())  && System.Convert.ToBoolean(values[2]) && System.Convert.ToBoolean(values[3]))
					{
						return Visibility.Visible;
					} else
					{
						return Visibility.Collapsed;
					}
				} else
				{
					return Visibility.Collapsed;
				}
			} else
			{
				return Visibility.Collapsed;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
