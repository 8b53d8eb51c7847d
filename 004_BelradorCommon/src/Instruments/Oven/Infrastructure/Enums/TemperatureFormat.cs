/*
 * Unit selector with Celsius as default 0; these are not OvenConstants' register codes 15 and 30.
 */
namespace Belrador.Common.Instruments.Oven.Infrastructure.Enums
{
    public enum TemperatureFormat
    {
        Celsius = 0,
        Fahrenheit = 1
    }
}
