/*
 * Picks a foreground brush for a channel label from a channel number held as a string. Channel 0
 * gets one fixed color, and channels 1 and 7 share another. Every other case falls back to white,
 * including null, non-string and unparsable values, and each call builds a new brush.
 */
namespace ValleTor.Controls
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Value Converter to select font color from a channel number
    /// </summary>
    class ChannelIconFontColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Only string values are parsed. A boxed int such as 3 is not a string, so it
                // returns white and never reaches the switch.
                if (value is string)
                {
                    int channelNumber;
                    if (!int.TryParse(value.ToString(), out channelNumber))
                    {
                        return new SolidColorBrush(Colors.White);
                    }
                    switch (channelNumber)
                    {
                        case 0:
                            return (SolidColorBrush)new BrushConverter().ConvertFrom("#FF697284");
                        case 1:
                        case 7:
                            return (SolidColorBrush)new BrushConverter().ConvertFrom("#ff474747");
                        default:
                            return new SolidColorBrush(Colors.White);
                    }
                }
                else
                {
                    return new SolidColorBrush(Colors.White);
                }
            }
            else
            {
                return new SolidColorBrush(Colors.White);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter only works one way; a two-way binding that calls this throws.
            throw new NotImplementedException();
        }
    }
}
