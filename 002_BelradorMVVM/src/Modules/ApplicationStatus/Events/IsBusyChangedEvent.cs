using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines a pub/sub event that is raised when IsBusy changes
    /// </summary>
    public class IsBusyChangedEvent : PubSubEvent<IsBusyChangedEventArgs>
    {
    }
}
