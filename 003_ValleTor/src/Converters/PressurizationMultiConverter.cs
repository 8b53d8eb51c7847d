/*
 * Turns five bound values into a pressurization figure and returns it as a string clamped to 0
 * through 40. Index 0 is a linked flag, 1 a target-type flag, 2 a ratio, 3 a set target and 4 a
 * target PSIA.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ValleTor.Converters
{
	public class PressurizationMultiConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
            double RatioCalculatedUPSIA;
            if (!double.TryParse(values[2].ToString(), out RatioCalculatedUPSIA))
                throw new ArgumentException("Factor value does not parse to double");

            double TargetPSIA;
            if (!double.TryParse(values[4].ToString(), out TargetPSIA))
                throw new ArgumentException("Factor value does not parse to double");

            bool IsLinked = System.Convert.ToBoolean(values[0]);
            bool IsTargetType = System.Convert.ToBoolean(values[1]);
            double TargetSet = System.Convert.ToDouble(values[3]);

            double Calculated;
            // Linked with ratio 0.5 and target 30, this gives 15. A zero ratio falls through to
            // the set target, which is used only for the target type and is otherwise 0.
            if(IsLinked && RatioCalculatedUPSIA != 0)
            {
                Calculated = RatioCalculatedUPSIA * TargetPSIA;
            }
            else
            {
                Calculated = IsTargetType && TargetSet != 0 ? TargetSet : 0;
            }

            // Ratio 2 with target 30 gives 60, which is returned as "40".
            if (Calculated > 40)
                return "40";
            else if (Calculated < 0)
                return "0";
            else
                return Calculated.ToString();
		}

		public object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
