/*
 * Device kinds on FTDI links; Nothing, value 0, is the default.
 */
namespace Belrador.Common.Models.Communications.FTDI
{
    public enum DeviceTypes
    {
        Nothing,
        Unicard,
        Controller
    }
}
