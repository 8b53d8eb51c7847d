using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines a pub/sub event raised with changes to the process start time
    /// </summary>
    public class ProcessStartTimeChangedEvent : PubSubEvent<ProcessStartTimeChangedEventArgs>
    {
    }
}
