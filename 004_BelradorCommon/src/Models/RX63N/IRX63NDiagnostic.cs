/*
 * Board diagnostics: firmware version, motor-busy flag, and diagnostic and response text.
 */
namespace Belrador.Common.Models.RX63N
{
    public interface IRX63NDiagnostic
    {
        string DiagnosticMessage { get; }
        byte FirmwareVersion { get; }
        bool IsMotorBusy { get; }
        string ResponseMessage { get; }
    }
}
