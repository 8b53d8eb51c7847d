/*
 * Chooses the on or off icon for a top menu button from a boolean value, with the converter
 * parameter naming the button. The parameter is upper-cased and matched against a fixed set of
 * button keys, and each key maps to a pair of PNG files loaded through pack URIs. The chosen image
 * is frozen before it is returned. ConvertBack is not supported, so bindings that use this
 * converter must be one-way.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace Belrador.Common.Converters {
    /// <summary>
    /// Each Convert call builds new BitmapImage objects; no image is cached between calls.
    /// </summary>
    public class TopMenuButtonToggleConverter : IValueConverter {
        /// <summary>
        /// Input should be a boolean value and the parameter should be whichever top menu button is being modified
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Convert.ToBoolean treats null as false, so an unset value shows the off image; a
            // string value must parse as a boolean or this line throws.
            var currentValue = System.Convert.ToBoolean(value);
            // The parameter must not be null. Upper-casing with the invariant culture lets "Home"
            // or "home" match the HOME key whatever the user's culture is.
            var sParam = parameter.ToString().ToUpperInvariant();
            // This home-off image is the fallback that the default case keeps, so an unrecognised
            // parameter shows the home button's off icon. It is built on every call, even when a
            // case then replaces it.
            BitmapImage bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/home-off-2X.png"));
            // Each case picks the button's on image when the value is true and its off image
            // otherwise. The pack URIs require these PNG files to be compiled as resources of the
            // LanraTor assembly, or loading fails when the image is created.
            switch (sParam) {
                // Every case label must be upper-case, because the parameter is upper-cased before
                // the switch.
                case "HOME":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/home-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/home-on-2X.png"));
                    }
                    break;
                case "METHOD":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/method-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/method-on-2X.png"));
                    }
                    break;
                // The key LEAKCHECK maps to files named leak-check, so the key and the file name
                // differ; renaming either one means updating this case.
                case "LEAKCHECK":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/leak-check-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/leak-check-on-2X.png"));
                    }
                    break;
                case "VASE":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/vase-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/vase-on-2X.png"));
                    }
                    break;
                case "CONDITIONER":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/conditioner-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/conditioner-on-2X.png"));
                    }
                    break;
                case "VIEW":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/view-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/view-on-2X.png"));
                    }
                    break;
                case "DILUTION":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/dilution-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/dilution-on-2X.png"));
                    }
                    break;
                // REPORTS loads files named report, in the singular, unlike the key.
                case "REPORTS":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/report-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/report-on-2X.png"));
                    }
                    break;
                case "SEQUENCE":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/sequence-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/sequence-on-2X.png"));
                    }
                    break;
                case "SETTINGS":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/settings-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/settings-on-2X.png"));
                    }
                    break;
                case "MONITORS":
                    if (!currentValue) {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/monitors-off-2X.png"));
                    } else {
                        bImage = new BitmapImage(new Uri("pack://application:,,,/LanraTor;component/Infrastructure/Images/TopMenuButtons/monitors-on-2X.png"));
                    }
                    break;
                // An unknown key leaves the fallback image from above in place instead of
                // throwing.
                default:
                    break;
            }
            // Freezing makes the image read-only, so WPF can share it across threads and skip
            // change tracking. Each call builds a new image, so freezing it never affects another
            // binding.
            if (bImage.CanFreeze) bImage.Freeze();
            return bImage;
        }

        /// <summary>
        /// Throws on any write-back, so the binding must be OneWay.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
