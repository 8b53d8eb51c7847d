/*
 * Maps the TemperatureFormat enum to its numeric format code from OvenConstants.
 */
using Belrador.Common.Instruments.Oven.Infrastructure.Constants;
using Belrador.Common.Instruments.Oven.Infrastructure.Enums;

namespace Belrador.Common.Instruments.Oven.Infrastructure.Extensions
    {
    public static class TemperatureFormatExtensions
        {
        public static int AsInt(this TemperatureFormat format)
            {
            switch (format)
                {
                case TemperatureFormat.Celsius:
                    return OvenConstants.CELSIUS_FORMAT;

                case TemperatureFormat.Fahrenheit:
                    return OvenConstants.FAHRENHEIT_FORMAT;
                }

            // Any value other than Celsius or Fahrenheit, including one cast from an out-of-range
            // integer, yields 0.
            return 0x00;
            }
        }
    }
