/*
 * Bulk unicard commands: switch off heaters, solenoids and MFCs, start or stop the GC, send
 * link-active and save calibration data.
 */
namespace Belrador.Common.Models.SL2
{
    public interface IUnicardModelMethods
    {
        void HeatersOff();

        void StartGC();

        void StopGC();

        void SolenoidsOff();

        void MFCsOff();
        void SendLinkActive();
        void SaveCalibrationData();
    }
}
