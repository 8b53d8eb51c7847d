/*
 * Turns several bound booleans into an inverse visibility. The element is hidden when all values
 * are true, or, with ANY in the parameter, when any value is true, and it is shown otherwise.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Belrador.Common.Converters
{
	public class MultiInverseBooleanToVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		//CONVERTS TO VISIBILITY from BOOLEANS. Behaves like (A && B && C)
		{
			bool any = false;
			bool all = true;
			//WE INSPECT FOR "ANY" OR "COLLAPSE" FLAG
			if (parameter != null)
			{
				// Contains is used rather than equality, so one parameter such as "Any,Collapsed"
				// can set both flags.
				if (parameter.ToString().ToUpper().Contains("ANY"))
				{
					any = true;
				}
			}
			if (!any)
			{
				foreach (var value in values)
				{
					if (value is bool) all = all && (bool)value;
				}
			} else
			{
				foreach (var value in values)
				{
					if (value is bool)
					{
						// The first true value decides the result, so later values are not
						// inspected.
						if ((bool)value)
						{
							if (parameter != null)
							{
								if (parameter.ToString().ToUpper().Contains("COLLAPSED")) return Visibility.Collapsed;
							}
							return Visibility.Hidden;
						}
					}
				}
				return Visibility.Visible;
			}
			// Non-bool values were skipped, so an empty or all-non-bool list also lands here and
			// hides the element.
			if (all)
			{
				if (parameter != null)
				{
					if (parameter.ToString().ToUpper().Contains("COLLAPSED")) return Visibility.Collapsed;
				}
				return Visibility.Hidden;
			}
			else
			{
				return Visibility.Visible;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
