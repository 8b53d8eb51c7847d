/*
 * With None at 0, each other member's value equals its Modbus exception code, 1 through 4.
 */
namespace Belrador.Common.Instruments.Oven.Infrastructure.Enums
{
    public enum ModbusError
    {
        None,
        IllegalFunction,
        IllegalDataAddress,
        IllegalDataValue,
        SlaveDeviceFailure
    }
}
