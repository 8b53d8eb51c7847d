/*
 * Maps a channel number to a fill brush for a channel icon. Channels 1 to 7 each get a fixed
 * color, with 1 and 7 both white, and any other number gets a transparent brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace ValleTor.Converters
{
    /// <summary>
    /// Value Converter to select a channel icon color from a channel number
    /// </summary>
    [ValueConversion(typeof(int), typeof(SolidColorBrush))]
    public class ChannelIconColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // System.Convert.ToInt32 accepts ints, numeric strings and other convertible values.
            // Null becomes 0 and so gives transparent, while a string such as "abc" throws
            // FormatException instead of reaching the default.
            switch (System.Convert.ToInt32(value))
            {
                case 1:
                    return new SolidColorBrush(Color.FromRgb(255, 255, 255));
                case 2:
                    return new SolidColorBrush(Color.FromRgb(200, 0, 0));
                case 3:
                    return new SolidColorBrush(Color.FromRgb(0, 200, 0));
                case 4:
                    return new SolidColorBrush(Color.FromRgb(0, 0, 200));
                case 5:
                    return new SolidColorBrush(Color.FromRgb(200, 200, 0));
                case 6:
                    return new SolidColorBrush(Color.FromRgb(120, 110, 120));
                case 7:
                    return new SolidColorBrush(Colors.White);
                default:
                    return new SolidColorBrush(Colors.Transparent);
            }
        }

        /// <summary>
        /// Conversion is one way only; ConvertBack throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
