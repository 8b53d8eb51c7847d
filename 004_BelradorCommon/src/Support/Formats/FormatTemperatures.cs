/*
 * Formats a temperature status line as message, actual, then setpoint in parentheses, both rounded
 * to whole degrees Celsius.
 */
namespace Belrador.Common.Support.Formats
{
    public static class FormatTemperatures
    {
        public static string TemperatureStatus(string message, double actual, double setpoint)
        {
            return string.Format("{0} {1} ({2})°C", message, actual.ToString("N0"), setpoint.ToString("N0"));
        }
    }
}
