/*
 * Contract for resetting thermocouple safety and for shutting down or idling every heater.
 */
namespace Belrador.Common.Infrastructure.Interfaces
{
    public interface IThermoCoupleSafety
    {
        void ResetThermoCoupleSafety();

        void ShutDownAllHeaters();

        void SetIdleAllHeaters();

        bool IsThermoCoupleSafetyEnabled { get; }
    }
}
