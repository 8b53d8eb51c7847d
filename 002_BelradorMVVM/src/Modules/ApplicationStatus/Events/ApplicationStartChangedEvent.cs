using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines a pub/sub event raised when the AppStart changes
    /// </summary>
    public class ApplicationStartChangedEvent : PubSubEvent<ApplicationStartChangedEventArgs>
    {
    }
}
