using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines a pub/sub event raised when the application up time changes
    /// </summary>
    public class ApplicationUpTimeChangedEvent : PubSubEvent<ApplicationUpTimeChangedEventArgs>
    {
    }
}
