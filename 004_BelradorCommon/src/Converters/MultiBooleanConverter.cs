/*
 * Combines several bound values into one boolean, requiring either all of them or any of them to
 * be true, as chosen by the converter parameter.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Belrador.Common.Converters
{
	public class MultiBooleanConverter : IMultiValueConverter
	{
		private const string ALL_TRUE_RETURN_TRUE_ELSE_FALSE = "ALL";
		private const string ANY_TRUE_RETURN_TRUE_ELSE_FALSE = "ANY";
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			string btype = ANY_TRUE_RETURN_TRUE_ELSE_FALSE;
			// With no parameter the mode is ALL; otherwise the upper-cased parameter text picks
			// it, so "any" selects ANY.
			if (parameter != null)
			{
				btype = parameter.ToString().ToUpper();
			} else
			{
				btype = ALL_TRUE_RETURN_TRUE_ELSE_FALSE;
			}
			bool bAnyTrue = false;
			bool bAllTrue = true;
			foreach (var v in values)
			{
				// Values that are not bool, such as unset bindings, are skipped and affect neither
				// result.
				if (v is bool)
				{
					if (btype.Equals(ANY_TRUE_RETURN_TRUE_ELSE_FALSE))
					{
						if ((bool)v == true)
						{
							bAnyTrue = true;
						}
					}
					else if (btype.Equals(ALL_TRUE_RETURN_TRUE_ELSE_FALSE))
					{
						if ((bool)v == false)
						{
							bAllTrue = false;
						}
					}
				}
			}
			if (btype.Equals(ANY_TRUE_RETURN_TRUE_ELSE_FALSE))
			{
				return bAnyTrue;
			}
			else if (btype.Equals(ALL_TRUE_RETURN_TRUE_ELSE_FALSE))
			{
				return bAllTrue;
			} else
			{
				// A parameter naming neither mode gives false; with no bool values, ALL gives true
				// and ANY gives false.
				return false;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
