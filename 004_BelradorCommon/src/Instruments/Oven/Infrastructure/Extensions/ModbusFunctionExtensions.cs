using Belrador.Common.Instruments.Oven.Infrastructure.Enums;

namespace Belrador.Common.Instruments.Oven.Infrastructure.Extensions
    {
    public static class ModbusFunctionExtensions
        {
        public static byte AsByte(this ModbusFunction function)
            {
            switch (function)
                {
                case ModbusFunction.Read:
                    return 0x03;

                case ModbusFunction.Write:
                    return 0x10;
                }

            return 0x00;
            }
        }
    }
