/*
 * Converts between a bool and a YesNoTypes value through YesNoTypesConverter, in both binding
 * directions.
 */
using System;
using System.Windows.Data;
using Belrador.Common.Enums;
using System.Diagnostics;

namespace Belrador.Common.Converters
{
	public class YesNoValueToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Any value that is not a bool, including null, returns Binding.DoNothing, which
			// leaves the target property unchanged instead of clearing it.
			if (value is bool)
			{
				try
				{
					bool val = (bool)value;
					return YesNoTypesConverter.ToYesNoTypes(val);
				} catch (Exception e)
				{
					// A failed conversion is only written to trace output, and the binding keeps
					// its current value.
					Trace.WriteLine(e.Message);
					return Binding.DoNothing;
				}
			} else
			{
				return Binding.DoNothing;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is YesNoTypes)
			{
				try
				{
					YesNoTypes val = (YesNoTypes)value;
					return YesNoTypesConverter.ToBoolean(val);
				} catch (Exception e)
				{
					Trace.WriteLine(e.Message);
					return Binding.DoNothing;
				}
			} else
			{
				return Binding.DoNothing;
			}
		}
	}
}
