namespace Belrador.Common.Instruments.Oven.Infrastructure.Constants
{
    public static class OvenConstants
    {
        public const float ACCEPTABLE_TEMPERATURE_VARIANCE_MAX = 1.1f;
        public const float ACCEPTABLE_TEMPERATURE_VARIANCE_MIN = 0.9f;

        /// <summary>
        /// Register addresses are given in hex, with the decimal in the trailing comment. Keep both
        /// in step when editing.
        /// </summary>
        public const int ACTUAL_TEMPERATURE_FORMAT_REGISTER = 0x72E;//1838;
        public const int CELSIUS_FORMAT = 0xF;//15;

        /// <summary>
        /// These must match ModbusFunction.Write (0x10) and ModbusFunction.Read (0x03).
        /// </summary>
        public const byte MODBUS_WRITE_FUNCTION_CODE = 16;
        public const byte MODBUS_READ_FUNCTION_CODE = 3;

        public const int CONTROL_MODE_REGISTER = 0x758;//1880;
        public const int FAHRENHEIT_FORMAT = 0x1E;//30;
        /// <summary>
        /// A Modbus RTU read reply is address, function, byte count, 4 data bytes and 2 CRC bytes:
        /// 1 + 1 + 1 + 4 + 2 = 9.
        /// </summary>
        public const int MODBUS_READ_FLOAT_RESPONSE_SIZE = 0x9;
        /// <summary>
        /// A Modbus RTU write-multiple reply is address, function, 2-byte start register, 2-byte
        /// count and 2 CRC bytes: 8 in total.
        /// </summary>
        public const int MODBUS_WRITE_RESPONSE_SIZE = 8;

        /// <summary>
        /// bytes per register when trying to read/write floats from the oven board
        /// </summary>
        public const int FLOAT_DATA = 2;
        public const int HEAT_POWER_REGISTER = 0x770; //1904

        /// <summary>
        /// bytes per register when trying to read/write integers from the oven board
        /// </summary>
        public const int INTEGER_DATA = 1;
        public const float OFF_SETPOINT = 0;//value that controller needs to disable oven when only 1 oven is on...for when downstream of column and whatnot
        public const int SETPOINT_REGISTER = 0x870;//2160
        public const int SETPOINT_TEMPERATURE_FORMAT_REGISTER = 0x9CE;//2510
        public const int TEMPERATURE_REGISTER = 0x168;//360
    }
}
