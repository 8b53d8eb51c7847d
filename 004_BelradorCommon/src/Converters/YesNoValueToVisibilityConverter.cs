using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Belrador.Common.Enums;

namespace Belrador.Common.Converters
{
    /// <summary>
    /// Class used to bind a YesNoTypes value to a visibility, the "INVERSE" parameter flips which value is shown
    /// </summary>
    public class YesNoValueToVisibilityConverter : IValueConverter
    {
        const string INVERSE_BOOL_LOGIC = "INVERSE";
        const string REGULAR_BOOL_LOGIC = "REGULAR";

        /// <summary>
        /// Any parameter other than "INVERSE" (compared after ToUpper with the current culture)
        /// behaves like "REGULAR", so a misspelled parameter silently gives normal logic.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Set the default for a regular boolean value visibility binding
            string boolLogic = REGULAR_BOOL_LOGIC;

            //See if they have included a command parameter
            if (parameter != null)
            {
                //Set the specfic boolean logic to use
                boolLogic = parameter.ToString().ToUpperInvariant();
            }

            //Initialize if we will be inverting the boolean value
            bool invertBool = false;

            //Switch on boolean logic values
            switch (boolLogic)
            {
                case REGULAR_BOOL_LOGIC:
                    //No changes to our boolean value
                    invertBool = false;

                    break;

                case INVERSE_BOOL_LOGIC:
                    //We are wanting to flip our boolean value
                    invertBool = true;

                    break;

                // Unknown parameters fall through here, so no binding fails on a bad parameter.
                default:
                    //Do nothing
                    invertBool = false;

                    break;
            }

            //Lets make sure we have a YesNoTypes value for the "value" parameter
            if (value is YesNoTypes)
            {
                switch (((YesNoTypes)value))
                {
                    case YesNoTypes.No:

                        if (invertBool == true)
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Collapsed;
                        }

                    case YesNoTypes.Yes:
                        if (invertBool == true)
                        {
                            return Visibility.Collapsed;
                        }
                        else
                        {
                            return Visibility.Visible;
                        }

                    // YesNoTypes.Error, or any cast integer outside the enum, is always shown
                    // regardless of the inverse flag.
                    default:
                        return Visibility.Visible;
                }
            }
            else
            {
                //Return visibility as visable, we are viewing everything
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// One-way only; a TwoWay binding that pushes a value back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
