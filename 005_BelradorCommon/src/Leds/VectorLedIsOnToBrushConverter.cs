/*
 * A multi-value converter that picks one of two brushes from a bool, reading its values as on
 * flag, on brush, off brush, in that order.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace Belrador.Common.Leds
{
    public class VectorLedIsOnToBrushConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //Check for validity of paramets
            if (values == null)
                return Binding.DoNothing;

            // Fewer than three values, or a null, unset or wrongly typed value in any of the first
            // three slots, returns Binding.DoNothing so the target keeps its current brush; values
            // past the third are ignored.
            if (values.Count() < 3)
                return Binding.DoNothing;

            if (!(values[0] is bool))
                return Binding.DoNothing;

            if (!(values[1] is Brush))
                return Binding.DoNothing;

            if (!(values[2] is Brush))
                return Binding.DoNothing;

            //Get IsOn
            bool isOn   = (bool)values[0];
            Brush onBrush = (Brush)values[1];
            Brush offBrush = (Brush)values[2];

            // Example: values (true, red, gray) return red; (false, red, gray) return gray.
            if (isOn == true)
                return onBrush;
            else
                return offBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One DoNothing per target type, so a two-way multibinding never writes back to its
            // sources.
            object[] retValues = new object[targetTypes.Count()];
            for (int i = 0; i < targetTypes.Count(); i++) retValues[i] = Binding.DoNothing;

            return retValues;
        }
    }
}
