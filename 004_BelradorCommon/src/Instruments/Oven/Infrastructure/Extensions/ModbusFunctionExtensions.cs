/*
 * Maps the ModbusFunction enum to the function-code byte from OvenConstants that goes into byte 1
 * of each ModbusHelper request frame.
 */
using Belrador.Common.Instruments.Oven.Infrastructure.Constants;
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
                    return OvenConstants.MODBUS_READ_FUNCTION_CODE;

                case ModbusFunction.Write:
                    return OvenConstants.MODBUS_WRITE_FUNCTION_CODE;
                }

            // Any other enum value, such as one cast from an out-of-range integer, yields 0x00.
            return 0x00;
            }
        }
    }
