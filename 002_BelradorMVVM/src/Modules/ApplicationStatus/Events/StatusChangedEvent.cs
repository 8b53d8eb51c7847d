using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines a Pub/Sub event for the status
    /// </summary>
    public class StatusChangedEvent : PubSubEvent<StatusChangedEventArgs>
    {
    }
}
