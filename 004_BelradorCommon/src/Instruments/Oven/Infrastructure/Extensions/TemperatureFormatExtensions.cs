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
                    return 0x0F;

                case TemperatureFormat.Fahrenheit:
                    return 0x1E;
                }

            return 0x00;
            }
        }
    }
