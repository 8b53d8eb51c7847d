/*
 * A single flag telling whether a device link is currently communicating.
 */
namespace Belrador.Common.Infrastructure.Interfaces
{
    public interface ICommunication
    {
        bool IsCommunicating { get; }
    }
}
