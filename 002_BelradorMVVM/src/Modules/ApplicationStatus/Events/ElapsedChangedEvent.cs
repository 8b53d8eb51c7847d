using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines a pub/sub event raised with an Elapsed change
    /// </summary>
    public class ElapsedChangedEvent : PubSubEvent<ElapsedChangedEventArgs>
    {
    }
}
