/*
 * Combines six bound flags into one multiplication factor, returned as a double, for a WPF
 * multi-binding. The flags stand for 1.5, 2, 3, 4, 5 and 10 in that order, and the first true one
 * wins. When none is set the factor is 1.0. Converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace ValleTor.Converters
{
    public class PressurizationFactorConverter: IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // values must hold at least six entries in this order; fewer raises
            // IndexOutOfRangeException.
            bool oneAndHalf = System.Convert.ToBoolean(values[0]);
            bool two = System.Convert.ToBoolean(values[1]);
            bool three = System.Convert.ToBoolean(values[2]);
            bool four = System.Convert.ToBoolean(values[3]);
            bool five = System.Convert.ToBoolean(values[4]);
            bool ten = System.Convert.ToBoolean(values[5]);
             
            // Checks run from the smallest factor up, so if the second and sixth flags are both
            // true the result is 2.0, not 10.0.
            if (oneAndHalf) return 1.5;
            else if (two) return 2.0;
            else if (three) return 3.0;
            else if (four) return 4.0;
            else if (five) return 5.0;
            else if (ten) return 10.0;
            else return 1.0;

           
            

        }
        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
