/*
 * Builds status texts of the form message, actual value, setpoint in parentheses, then a minutes
 * or seconds unit.
 */
namespace Belrador.Common.Support.Formats
{
    public static class FormatDateTime
    {
        public static string FormatMinutes(string message, double actual, double setpoint)
        {
            // N2 keeps two decimals, so actual 3.456 with setpoint 5 gives "3.46 (5.00) min".
            return string.Format("{0} {1} ({2}) min", message, actual.ToString("N2"), setpoint.ToString("N2"));
        }

        public static string FormatSeconds(string message, double actual, double setpoint)
        {
            // N0 rounds to whole seconds, so 12.6 shows as 13.
            return string.Format("{0} {1} ({2}) sec", message, actual.ToString("N0"), setpoint.ToString("N0"));
        }
    }
}
