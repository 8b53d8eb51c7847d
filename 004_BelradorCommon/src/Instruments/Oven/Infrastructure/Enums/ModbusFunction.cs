/*
 * Modbus function codes, the same values as OvenConstants' byte read and write codes.
 */
namespace Belrador.Common.Instruments.Oven.Infrastructure.Enums
{
    /// <summary>
    /// https://en.wikipedia.org/wiki/Modbus#Public_function_code_definition
    /// </summary>
    public enum ModbusFunction
    {
        /// <summary>
        /// 0x03 is Read Holding Registers.
        /// </summary>
        Read = 0x03,
        /// <summary>
        /// 0x10 (16) is Write Multiple Registers.
        /// </summary>
        Write = 0x10
    }
}
