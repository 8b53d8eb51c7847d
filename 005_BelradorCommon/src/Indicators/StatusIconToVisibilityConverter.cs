/*
 * Converts a StatusIcons value into Visibility so several icons can bind to the same state and
 * each shows only for its own value. Convert returns Visible only when value and parameter are
 * both StatusIcons and equal. Null, any other type, or a mismatch gives Collapsed, which also
 * removes the icon from layout.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Belrador.Common.Indicators
{
    public class StatusIconToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return System.Windows.Visibility.Collapsed;

            if (parameter == null)
                return System.Windows.Visibility.Collapsed;


            StatusIcons icon;
            if (value is StatusIcons)
                icon = (StatusIcons)value;
            else
                return System.Windows.Visibility.Collapsed;


            StatusIcons shownIcon;
            // A parameter written as plain text in XAML arrives as a string, not a StatusIcons, so
            // it always gives Collapsed; it must be supplied as an enum value.
            if (parameter is StatusIcons)
                shownIcon = (StatusIcons)parameter;
            else
                return System.Windows.Visibility.Collapsed;


            // For example, value Warning with parameter Warning gives Visible, while value Warning
            // with parameter Error gives Collapsed.
            return icon == shownIcon ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// The converter is one-way only; a binding that writes back through it throws.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

    }
}
