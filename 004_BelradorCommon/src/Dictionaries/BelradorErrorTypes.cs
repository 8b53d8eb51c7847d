/*
 * Error categories for Belrador errors; Unspecified is value 0, the default of an unset field.
 */
namespace Belrador.Common.Dictionaries
{
    public enum BelradorErrorTypes
    {
        Unspecified,
        HeaterSetpoint,
        ValueOutOfRange,
        Communication,
        Configuration,
        Step
    }
}
