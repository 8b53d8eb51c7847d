/*
 * Turns a boolean bound value into a brush for WPF display: pure green when true, pure red when
 * false. Only one-way conversion is supported, and converting back throws.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace ValleTor.Converters
{
    [ValueConversion(typeof(bool), typeof(SolidColorBrush))]
    public class IsCommunicatingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // System.Convert.ToBoolean also accepts numbers and the strings "True" or "False"; a
            // null value gives false and so shows red.
            bool state = System.Convert.ToBoolean(value);
            if (state)
            {
                return new SolidColorBrush(Color.FromRgb(0, 255, 0));
            }
            else
            {
                return new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
