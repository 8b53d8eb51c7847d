/*
 * Read-only view of one oven: its id, current value and setpoint.
 */
namespace Belrador.Common.Instruments.Oven.Infrastructure.Interfaces
{
    public interface IE31XXOven
    {
        double Value { get; }
        double Setpoint { get; }
        int Id { get; }
    }
}
