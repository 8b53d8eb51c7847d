/*
 * Internal oven model with fixed device and board ids and writable float temperature and setpoint.
 */
namespace Belrador.Common.Instruments.Oven.Legacy
{
    internal interface IBelradorOvenDataModel
    {
        byte DeviceID { get; }
        byte BoardNumber { get; }
        float Temperature { get; set; }
        float SetPoint { get; set; }
    }
}
